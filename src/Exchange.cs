/// <summary>
/// Values handed from one screen to the next: settings, the round's time, the sound pack key and
/// the level being played.
/// </summary>
public static class Exchange
{
	public static int maxTime = 60;
	public static bool isBGSound = true;
	public static bool isEffect = true;
	public static string soundPackKey;
	public static int levelNum;
	// -1: no level was just unlocked.
	public static int levelUnlock = -1;
	public static object[] obs;
}
