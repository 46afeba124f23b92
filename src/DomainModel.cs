/*
 * Serializable data classes describing a scene's setup. Actors carry target hit boxes, and each
 * hit box holds conditional behaviors. A behavior pairs a power and angle Condition with a puck
 * impact, a sound, points, animation commands and badge ids. The file also holds UI layout, medal,
 * badge and sound entries. The Serializable attribute lets Unity's serializer store these public
 * fields in assets and inspector data. DomainModel itself holds no state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DomainModel {
	
	public DomainModel() {
	}
	
}

[Serializable]
public class Power {
	public float min;
	public float max;
	public Power() {}
}

[Serializable]
public class Angle {
	public float min;
	public float max;
	public Angle() {}
}

[Serializable]
public class RecticleData
{
	public string file;
	public string powerMeter;
	
	public float framerate;
	public float x;
	public float y;
	public float centerX;
	public float centerY;	
	public bool autoPerspective;
	public float scale;
}

[Serializable]
public class PlayerData : Actor
{	
	public float shotdelay;
	public string shotsound;
}

[Serializable]
public class PuckData
{
	public string file;
	public string framerate;
	public float x;
	public float y;
	public bool autoPerspective;
	public float scale;
}

[Serializable]
public class Actor {	
	public GameObject atlas;
	public GameObject defn;	
	public GameObject anim;
	
	/// <summary>
	/// Initialised here so a new Actor starts with an empty list rather than null.
	/// </summary>
	public List<TargetHitBox> hitBoxes = new List<TargetHitBox>();
	public int bonus;
	public int all;
	
	public string id;
	public string file;
	public int framerate;
	public int x;
	public int y;
	public bool autoPerspective;
	public int scale;
	public bool under;	
}

[Serializable]
public class HitBox 
{
	public GameObject colliderGeoPrefab;
	public List<Vector2> vects = new List<Vector2>();
	public PuckImpactBehavior behavior;
	public bool solid;
}

[Serializable]
public class SceneSettings 
{	
	public GameObject backGroundPrefab;	
	public string title;
	public string backdrop;
	public float minPower;
	public float maxPower;
	public float angleRange;
	public int numShots;
	public string background;
}

[Serializable]
public class InstructionsDialogModel
{	
	public float x;
	public float y;
	public string background;
	public TextAreaData header;
	public TextAreaData body;	
	public ButtonData data;
}

[Serializable]
public class ImagInfo
{	
	public string id;
	public string imageName;
}

[Serializable]
public class TextAreaData
{
	public string colour;
	public float x;
	public float y;
	public float width;
	public float height;
	public bool bold;
	public int fontSize;
	public string message;
}

[Serializable]
public class ButtonData
{	
	public float x;
	public float y;
	public float width;
	public float height;
	public string background;
}

[Serializable]
public class Medal
{
	public string id;
	public int points;	
	public string image;
	public float x;
	public float y;
	public string imageoff;
}

[Serializable]
public class Badge
{
	public string id;
	public string image;
	public string imageoff;
	public float x;
	public float y;
}

[Serializable]
public class PuckImpactBehavior
{
	/// <summary>
	/// NonSerialized keeps this field out of Unity's serialized data, so it only holds values
	/// assigned at run time.
	/// </summary>
	[NonSerialized]
	public string modifier;
	
	public bool vanish;
	public ImpactModifier type;	
	public float x;
	public float y;
	public float xPos;
	public float yPos;
	public float posTime;
	public string easing;
	public float delay;
	
	public bool hasLerpTargetX;
	public bool hasLerpTargetY;
	/// <summary>
	/// True when either axis has a lerp target, for example X false and Y true gives true.
	/// </summary>
	public bool hasLerpTarget
	{
		get{return hasLerpTargetX || hasLerpTargetY;}		
	}
	public bool hasImpactVector;		
	/// <summary>
	/// True when the behavior moves the puck at all: with both lerp flags false but hasImpactVector
	/// true, this still returns true.
	/// </summary>
	public bool EffectsPuck{ get { return (hasLerpTarget || hasImpactVector);}}
}

[Serializable]
public class TargetHitBox
{
	public GameObject colliderGeoPrefab;
	/// <summary>
	/// Each entry is one ConditionalBehavior, so one hit box can react differently depending on the
	/// shot's condition.
	/// </summary>
	public List<ConditionalBehavior> behaviors = new List<ConditionalBehavior>();
	public List<Vector2> colliderVects = new List<Vector2>();
	public bool solid;
	public int bonuses;
	public int alls;
}

[Serializable]
public class SoundInfo
{
	public string id;
	public string file;
	public bool loop;
	public float vol;
	public float bal;
	public bool play;
	public AudioClip clip;
	
}

[Serializable]
public class Condition
{
	public Power power;
	public Angle angle;
	
	/// <summary>
	/// Joins the four bounds with no separator, so power max 2, min 1 and angle max 30, min 10 give
	/// "213010".
	/// </summary>
	public override string ToString()
	{
		return power.max+""+power.min+""+angle.max+""+angle.min;
	}
	
	public bool NoConditions
	{
		get 
		{
			// All four bounds must be zero. A single nonzero bound, such as angle max 15, makes
			// this false.
			return (power.max == 0 && power.min == 0 && angle.min == 0 && angle.max == 0); 
		}
	}
}

[Serializable]
public class ConditionalBehavior 
{
	public PuckImpactBehavior puckBehavior;
	public Condition condition;
	public string sound;
	public int points;
	public List<AnimationCommand> animationCmds = new List<AnimationCommand>();
	public List<string> badgeid = new List<string>();
}

[Serializable]
public class AnimationCommand
{
	public bool loop;
	public string name;
}
