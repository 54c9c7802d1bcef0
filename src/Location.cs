/// <summary>
/// Interstitial placements. The names are matched against the AdKeys "location" list.
/// </summary>
public enum Location
{
	PlayNext,
	Back,
	Paused,
	LevelFailed,
	LevelClear,
	MainMenu
}
