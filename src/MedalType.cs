/// <summary>
/// Medal tiers valued Bronze 3, Silver 4, Gold 5, ascending.
/// </summary>
public enum MedalType
{
	Bronze=3,
	Silver,
	Gold,



}
