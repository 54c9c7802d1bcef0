namespace CrossPromoSDK
{
	/// <summary>
	/// Genres of the promoted games, as the promo list names them.
	/// </summary>
	public enum GameGenreType
	{
		Action,
		Arcade,
		Fighting,
		Puzzle,
		Racing,
		Sports
	}
}
