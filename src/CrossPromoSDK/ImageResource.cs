namespace CrossPromoSDK
{
	/// <summary>
	/// A promo image. The list gives the URL relative to the promo server, and CrossPromoManager
	/// makes it absolute.
	/// </summary>
	public class ImageResource
	{
		public string Url { get; set; }
	}
}
