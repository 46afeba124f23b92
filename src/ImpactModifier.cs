/// <summary>
/// Two-way choice between a percentile and an absolute modifier.
/// </summary>
public enum ImpactModifier
{
	percentile,
	absolute
}
