using UnityEngine;

/// <summary>
/// Lazy lookups of the scene's single controllers. Each is looked up again once its object is gone,
/// so a newly loaded scene gets its own.
/// </summary>
public class Static
{
    private static SceneControl sceneCtrl;
    private static Control control;
    private static SoundBank soundBank;
    private static ScoreBoard scoreBoard;
    private static SceneLoader sceneLoader;
    private static FontManager fonts;

    public static SceneControl SceneCtrl { get { return Find(ref sceneCtrl); } }
    public static Control Control { get { return Find(ref control); } }
    public static SoundBank SoundBank { get { return Find(ref soundBank); } }
    public static SceneLoader SceneLoader { get { return Find(ref sceneLoader); } }
    public static FontManager Fonts { get { return Find(ref fonts); } }

    public static ScoreBoard ScoreBoard
    {
        get { return Find(ref scoreBoard); }
        set { scoreBoard = value; }
    }

    private static T Find<T>(ref T cached) where T : Component
    {
        if (cached == null)
        {
            cached = Object.FindObjectOfType(typeof(T)) as T;
        }
        return cached;
    }
}
