using System.Linq;

/// <summary>
/// Builds animation framesets from an atlas's frame names.
/// </summary>
public class Support
{
    /// <summary>
    /// Frames are grouped by their name without trailing digits, e.g. stateIdle0001 and stateIdle0002
    /// make the stateIdle frameset.
    /// </summary>
    public static void Build(OTAnimation anim, OTSpriteAtlasSparrow atlas)
    {
        anim.framesets = atlas.atlasData
            .GroupBy(frame => frame.name.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9'))
            .Select(group => new OTAnimationFrameset { name = group.Key, frameNames = group.Select(f => f.name).ToArray() })
            .ToArray();
    }
}
