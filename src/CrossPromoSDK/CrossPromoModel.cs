namespace CrossPromoSDK
{
	/// <summary>
	/// One promoted game of the promo list.
	/// </summary>
	public class CrossPromoModel
	{
		public long ID { get; set; }

		public string GameName { get; set; }

		/// <summary>
		/// Package name, opened as market://details?id=AndroidID.
		/// </summary>
		public string AndroidID { get; set; }

		public GameGenreType Genre { get; set; }

		public ImageResource BannerImage { get; set; }

		public ImageResource IconImage { get; set; }

		public ImageResource ListItemImage { get; set; }
	}
}
