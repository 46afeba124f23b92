/*
 * Indexes the configured font atlases by name on wake so they can be looked up by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class FontManager : MonoBehaviour
{
    public List<OTSpriteAtlasBMFontXml> fonts = new List<OTSpriteAtlasBMFontXml>();
    public Dictionary<string, OTSpriteAtlasBMFontXml> atlasMap = new Dictionary<string, OTSpriteAtlasBMFontXml>();

    public void Awake()
    {
        // Add throws if two fonts share a name.
        fonts.ForEach(f => atlasMap.Add(f.name, f));
    }

    public OTSpriteAtlasBMFontXml GetFont(string name)
    {
        return atlasMap[name];
    }
}
