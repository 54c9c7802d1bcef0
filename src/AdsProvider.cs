/// <summary>
/// Ad networks, named as the AdKeys preference strings list them.
/// </summary>
public enum AdsProvider
{
	Admob,
	FB,
	Chartboost,
	AppLovin,
	UnityAds
}
