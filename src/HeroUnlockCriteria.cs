/// <summary>
/// How a locked hero is unlocked: by cash, by purchase, by cash or else purchase, or by level.
/// </summary>
public enum HeroUnlockCriteria
{
	VirtualCurrency,
	IAP,
	Both,
	LevelBased
}
