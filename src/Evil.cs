/// <summary>
/// Shared string constants, grouped into nested classes for tag names and analytics type keys.
/// </summary>
public static class Evil
{
	public static class Tag
    {
        public const string SOUL = "Soul";
        public const string PLAYER = "Player";
    }

    public static class AnalyticsType
    {
        public const string LEVEL = "level";
        public const string SCENE = "scene";
    }
}
