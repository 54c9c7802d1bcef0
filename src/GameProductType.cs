/// <summary>
/// Product indexes in Configuration's in-app purchase list.
/// </summary>
public static class GameProductType
{
	public const int NO_ADS = 0;
}
