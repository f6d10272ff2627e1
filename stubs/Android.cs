// Stand-ins for the Android native plug-in's result types.
public class AN_PlusShareResult
{
	public AN_PlusShareResult(bool isSucceeded) { IsSucceeded = isSucceeded; }
	public bool IsSucceeded { get; private set; }
}

public enum AndroidDialogResult { CLOSED }
