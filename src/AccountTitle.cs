/// <summary>
/// Publisher accounts the game can be released under; each has its own store, page and policy
/// links.
/// </summary>
public enum AccountTitle
{
	CaldaTro,
	RenroVel,
	DalvaRen
}
