/// <summary>
/// Returns the DescriptionAttribute text on an AdType member, or an empty string when that member
/// has none.
/// </summary>
public static class AdExtensions
{
	public static string ToDescriptionString(this AdType val)
	{
		System.ComponentModel.DescriptionAttribute[] attributes = (System.ComponentModel.DescriptionAttribute[])val.GetType().GetField(val.ToString()).GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
		return attributes.Length > 0 ? attributes[0].Description : string.Empty;
	}
}
