/// <summary>
/// Four list categories, numbered 0 to 3 by declaration order.
/// </summary>
public enum ListType
{
	store,
	association,
	region,
	region_sore
}
