/// <summary>
/// Banner sizes; Custom takes the banner's width and height.
/// </summary>
public enum BannerSize
{
	Banner,
	IABBanner,
	Leaderboard,
	MediumRectangle,
	SmartBanner,
	Custom
}
