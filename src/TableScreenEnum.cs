/// <summary>
/// Three values naming the home, map and game screens.
/// </summary>
public enum TableScreenEnum
{HOME, MAP, GAME}
