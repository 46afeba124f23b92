// Stand-in for the Orthello 2D sprite plug-in: sprites, text sprites, animating sprites, containers, Sparrow
// and BMFont atlases and animations. Nothing is drawn: a sprite keeps its data on its transform, and an
// animation keeps time and prints what it plays.
using System;
using System.Linq;
using System.Xml;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class OTSprite : MonoBehaviour
{
    /// <summary>Draw order; it has no effect on z here.</summary>
    public int depth;
    public Texture texture;
    public OTContainer spriteContainer;
    /// <summary>Position as stored; applied to the transform on the next Update.</summary>
    public Vector2 _position;
    [SerializeField] Vector2 applied;

    public Vector2 position
    {
        get { return transform.position; }
        set { _position = applied = value; transform.position = new Vector3(value.x, value.y, transform.position.z); }
    }

    public Vector2 size
    {
        get { return transform.localScale; }
        set { transform.localScale = new Vector3(value.x, value.y, transform.localScale.z); }
    }

    protected void Update()
    {
        if (_position != applied) position = _position;
    }
}

public class OTTextSprite : OTSprite
{
    public string text = "";
}

public class OTAnimatingSprite : OTSprite
{
    public OTAnimation _animation;
    public bool playOnStart = true;
    public float speed = 1;
    public bool looping = true;
    public string playing;
    float timeLeft;
    Action onFinish;

    public void PlayLoop(string frameset) { Play(frameset, true, null); }

    /// <summary>Plays the frameset once; after frames / (fps × speed) seconds calls onFinish.</summary>
    public void PlayOnce(string frameset, Action onFinish) { Play(frameset, false, onFinish); }

    public void Stop() { playing = null; onFinish = null; }

    void Play(string frameset, bool loop, Action finish)
    {
        if (frameset != playing || !loop) Console.WriteLine("anim: " + name + (loop ? " loops " : " plays ") + frameset);
        playing = frameset;
        looping = loop;
        onFinish = finish;
        timeLeft = _animation.GetFrameset(frameset).frameNames.Length / (_animation.fps * speed);
    }

    new void Update()
    {
        base.Update();
        if (playing == null || looping) return;
        timeLeft -= Time.deltaTime;
        if (timeLeft > 0) return;
        Action finish = onFinish;
        playing = null;
        onFinish = null;
        if (finish != null) finish();
    }
}

public class OTContainer : MonoBehaviour { }

public class OTAtlasData
{
    public string name;
}

/// <summary>Reads the Sparrow XML of atlasDataFile into atlasData on its first Update, then is done.</summary>
public class OTSpriteAtlasSparrow : OTContainer
{
    public TextAsset atlasDataFile;
    public Texture texture;
    public OTAtlasData[] atlasData = new OTAtlasData[0];
    public bool done;

    void Update()
    {
        if (done) return;
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(atlasDataFile.text);
        atlasData = xml.SelectNodes("/TextureAtlas/SubTexture").Cast<XmlNode>()
            .Select(n => new OTAtlasData { name = n.Attributes["name"].Value }).ToArray();
        done = true;
    }
}

public class OTSpriteAtlasBMFontXml : OTContainer { }

public class OTAnimationFrameset
{
    public string name;
    public string[] frameNames = new string[0];
}

public class OTAnimation : MonoBehaviour
{
    public OTContainer _atlas;
    public float fps = 15;
    public OTAnimationFrameset[] framesets = new OTAnimationFrameset[0];

    public OTAnimationFrameset GetFrameset(string name) { return framesets.FirstOrDefault(f => f.name == name); }
}

/// <summary>An ease curve (only its type is used).</summary>
public class OTEase { }
