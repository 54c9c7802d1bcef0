/*
 * Serializable banner slot settings; width and height apply only to Custom size.
 */
using GoogleMobileAds.Api;
using System;

[Serializable]
public class Banner
{
	public BannerSize bannerSize;
	public AdPosition bannerPosition;
	public int width;
	public int height;
}
