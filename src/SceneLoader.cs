/*
 * Builds a level at startup from the SceneData resource named by the current level. It creates
 * atlases, animations and sprites for the player and for each actor, trigger colliders for world
 * geometry and actor hit boxes, and the background, pop-ups, sounds and settings. Start runs these
 * steps in a fixed order because later steps read what earlier ones filled in, such as the sprites
 * in playerMetaData and actorData. Data positions are in a 760 by 600 pixel space whose y is
 * flipped. After loading, the chosen projectile is enabled and control passes to the scene
 * controller's InitScene. UnloadAssets frees the level's resources before a scene change.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;



public class SceneLoader : MonoBehaviour {

	public static float originalPixelWidth = 760f;
	public static float originalPixelHeight = 600f;


	public bool debug;
	public SceneData data;
	public GameObject colliderParent;
	public GameObject actorPrefab;
	public Puck ball;
	public Puck puck;

	public ActorMetaData playerMetaData;
	public List<ActorMetaData> actorData = new List<ActorMetaData>();

	public GlobalAssets assets;

	private bool loading = false;

	public bool Loading {
		get {
			return loading;
		}
		set {
			loading = value;
		}
	}

	public GameObject instructionsDialog;
	public Instructions instructionsDialogInst;

	public Transform collisonArea;

	/// <summary>
	/// Actor hit boxes are stretched to 1000 in z; world colliders are stretched to 50.
	/// </summary>
	private float colliderHeight = 1000f;
	private float boundingCollliderHeight = 50f;

	private float originalAspectRatio = 1f;
	/// <summary>
	/// LoadBG makes the background this many times as wide as the view is tall.
	/// </summary>
	public float maxAspectRatio = 1.75f;

	/// <summary>
	/// Half of the reference size, 380 by 300. Sprites, the collider parent and the background are
	/// shifted by it.
	/// </summary>
	private float xOffset = SceneLoader.originalPixelWidth / 2f;
	private float yOffset = SceneLoader.originalPixelHeight / 2f;

	private bool started = false;

	public void Awake() {
		GameState.latestScore = 0;
		GameState.latestBonus = string.Empty;
		GameState.latestAll = string.Empty;
		// The level name is the resource path of its SceneData and, with the suffix _instructions,
		// the path of its instructions prefab.
		string currentLevel = GameState.GetCurrentLevel();
		data = Resources.Load(currentLevel) as SceneData;
		instructionsDialog = (GameObject)Resources.Load(currentLevel + "_instructions");
		// The Instructions component of the copy is kept so its header can be set here and its
		// sprite moved in LoadPopUps.
		instructionsDialogInst= instructionsDialog.Duplicate(instructionsDialog.transform.position).GetComponent<Instructions>();
		instructionsDialogInst.SetHeaderText(data.instructions.header.message);
	}

	public void EnableProjectile() {
		PuckData p = data.pukData;
		// The projectile kind is the third path segment, cut at its first dot; for example,
		// a/b/puck.png picks the puck. A path with fewer than three segments throws. With any name
		// other than ball or puck, the lines after the branches act on whatever
		// Static.Control.puck already holds.
		string[] split = p.file.Split(new char[]{'/'});
		string fileName = split[2].Split(new char[]{'.'})[0];
		// The chosen projectile is shown, handed to both controllers and held by the control
		// object.
		if(fileName=="ball") {
			ball.GetComponent<MeshRenderer>().enabled = true;
			Static.Control.puck = ball;
			Static.SceneCtrl.puck = ball;
			ball.SetHeld(Static.Control.gameObject);			
		}
		else if(fileName=="puck") {
			puck.GetComponent<MeshRenderer>().enabled = true;
			Static.Control.puck = puck;
			Static.SceneCtrl.puck = puck;
			puck.SetHeld(Static.Control.gameObject);
		}
		Static.Control.puck.GetComponent<Collider>().enabled = true;
		Static.Control.puck.GetComponent<Puck>().enabled = true;
	}

	/// <summary>
	/// AdjustPositions and LoadPlayerLogicAndGeometry read the sprites created by LoadPlayer and
	/// LoadAnimations, so they must run after them. Loading stays true until every step and
	/// EnableProjectile have finished.
	/// </summary>
	public IEnumerator Start() {
		loading = true;
		yield return StartCoroutine(LoadPlayer());
		yield return StartCoroutine(LoadAnimations());
		yield return StartCoroutine(AdjustPositions());
		yield return StartCoroutine(LoadWorldGeometry());
		yield return StartCoroutine(LoadPlayerLogicAndGeometry());
		yield return StartCoroutine(AlignGeomery());
		yield return StartCoroutine(LoadBG());
		yield return StartCoroutine(LoadPopUps());
		yield return StartCoroutine(LoadSounds());
		yield return StartCoroutine(LoadLevelSettings());

		EnableProjectile();
		loading = false;
		yield return Static.SceneCtrl.StartCoroutine(Static.SceneCtrl.InitScene());
	}

	private IEnumerator LoadLevelSettings() {
		Static.Control.angleConstraint = data.settings.angleRange;
		yield break;
	}

	private IEnumerator LoadSounds() {		
		Static.SoundBank.LoadSounds(data.sounds);
		yield break;
	}

	private IEnumerator LoadAnimations() {
		data.actors.ForEach( act => { 
			GameObject atlas_Instance = act.atlas.Duplicate();
			atlas_Instance.GetComponent<OTSpriteAtlasSparrow>().name = atlas_Instance.name;
			ActorMetaData metaData = new ActorMetaData();
			metaData.act = act;
			metaData.atlas = atlas_Instance.GetComponent<OTSpriteAtlasSparrow>();
			actorData.Add(metaData);
		});

		// Checks once per frame, through Ready, that every actor atlas reports done before
		// building animations from them.
		while(! Ready()) {
			yield return null;
		}

		actorData.ForEach( ad => { 
			GameObject anim_Instance = ad.act.anim.Duplicate();
			ad.anim = anim_Instance.GetComponent<OTAnimation>();
			ad.anim._atlas = ad.atlas;
			Support.Build(ad.anim, ad.atlas); 
		});
		
		int i = 0; 
		actorData.ForEach( ad => {
			OTAnimatingSprite sprite = ad.act.defn.Duplicate().GetComponent<OTAnimatingSprite>();
			sprite.spriteContainer = ad.atlas;
			sprite._animation = ad.anim; 
			ad.sprite = sprite; 
			ad.sprite.playOnStart = false; 
			// Actor sprites get depths 0, -10, -20 and so on, in list order. The insulation actor
			// is forced to -200, the player uses -500 and the background uses 1000.
			ad.sprite.depth = -10 * i++;
			if(ad.act.id == "insulation") {
				sprite.depth = -200;
			}
		});

		yield break;
	}

	public IEnumerator LoadPlayer() {
		GameObject atlas_Instance = data.playerData.atlas.Duplicate();
		atlas_Instance.GetComponent<OTSpriteAtlasSparrow>().name = atlas_Instance.name;
		ActorMetaData metaData = new ActorMetaData();
		metaData.act = data.playerData;
		metaData.atlas = atlas_Instance.GetComponent<OTSpriteAtlasSparrow>();
		playerMetaData = metaData;
		
		// Waits only on the player's atlas; actor atlases are waited on in LoadAnimations.
		while(! playerMetaData.atlas.done) {
			yield return null;
		}
		
		GameObject anim_Instance = playerMetaData.act.anim.Duplicate();
		playerMetaData.anim = anim_Instance.GetComponent<OTAnimation>();
		playerMetaData.anim._atlas = playerMetaData.atlas;
		Support.Build(playerMetaData.anim, playerMetaData.atlas);
		OTAnimatingSprite sprite = playerMetaData.act.defn.Duplicate().GetComponent<OTAnimatingSprite>();
		sprite.spriteContainer = playerMetaData.atlas;
		sprite._animation = playerMetaData.anim;
		playerMetaData.sprite = sprite;
		playerMetaData.sprite.playOnStart = false;
		playerMetaData.sprite.depth = -500;
		Static.Control.animationController = playerMetaData.sprite;

		sprite.PlayLoop("stateIdle");
		yield break;
	}

	public IEnumerator AdjustPositions() {
		// Data y is negated and both axes are shifted by half the reference size. An actor at
		// (100, 50) lands at (480, 250).
		playerMetaData.sprite._position = new Vector2(playerMetaData.act.x + xOffset, -playerMetaData.act.y + yOffset);
		
		actorData.ForEach(ad => {
			ad.sprite._position = new Vector2(ad.act.x + xOffset, -ad.act.y + yOffset);
		});

		yield break;
	}
	
	public IEnumerator LoadWorldGeometry() {
		foreach(HitBox h in data.hitBoxes) {
			GameObject o = h.colliderGeoPrefab.Duplicate();
			// Each world box keeps its x and y scale and becomes a trigger MeshCollider with a
			// WorldTarget holding the box's behaviour and solidity.
			o.transform.localScale = new Vector3(o.transform.localScale.x, o.transform.localScale.y, boundingCollliderHeight);
			o.transform.parent = colliderParent.transform;
			o.AddComponent<WorldTarget>();
			o.GetComponent<WorldTarget>().puckBehavior = h.behavior;
			o.GetComponent<WorldTarget>().solid = h.solid;
			o.AddComponent<MeshCollider>();
			o.GetComponent<MeshCollider>().isTrigger = true;
			Static.SceneCtrl.worldColliders.Add(o);
			// Collider meshes stay visible only when debug is set.
			if(!debug) {
				o.GetComponent<Renderer>().enabled = false;	
			}
		}
		yield break;
	}
	
	public IEnumerator LoadPlayerLogicAndGeometry() {
		actorData.ForEach(ad => {
			GameObject actorInst = actorPrefab.Duplicate();
			actorInst.name = ad.act.id;
			// Each actor gets its own copy of actorPrefab, named by its id. Its AnimatedActor
			// drives the sprite built for that actor and collects the actor's hit box colliders.
			actorInst.GetComponentInChildren<AnimatedActor>().animationController = ad.sprite;
			ad.act.hitBoxes.ForEach(hb => {
				GameObject hbPrefab = hb.colliderGeoPrefab.Duplicate();
				hbPrefab.AddComponent<MeshCollider>();
				hbPrefab.GetComponent<MeshCollider>().isTrigger = true;
				hbPrefab.AddComponent<Target>();
				hbPrefab.GetComponent<Target>().solid = hb.solid;
				hbPrefab.GetComponent<Target>().under = ad.act.under;
				hbPrefab.GetComponent<Target>().behaviors = hb.behaviors;
				hbPrefab.GetComponent<Target>().animatedActor = actorInst.GetComponentInChildren<AnimatedActor>();
				hbPrefab.transform.localScale = new Vector3(hbPrefab.transform.localScale.x, hbPrefab.transform.localScale.y, colliderHeight);
				// Hit boxes are parented under colliderParent, not the actor, so AlignGeomery
				// moves them together with the world colliders.
				hbPrefab.transform.parent = colliderParent.transform;
				actorInst.GetComponentInChildren<AnimatedActor>().colliders.Add(hbPrefab);
				if(!debug) {
					hbPrefab.GetComponent<Renderer>().enabled = false;
				}
				// Matched by cloned name; renaming that prefab stops this placement from applying.
				if(hbPrefab.name == "coach_hitbox0(Clone)") {
					hbPrefab.transform.localPosition = new Vector3(-546, -374, -9.5f);
				}
			});
		});
		yield break;
	}

	public IEnumerator AlignGeomery() {
		// Centres colliderParent at the same offset the sprites are shifted by and gives it a
		// fixed orientation.
		colliderParent.transform.position = new Vector3(xOffset, yOffset);
		colliderParent.transform.eulerAngles = new Vector3(0,180,0);
		colliderParent.transform.eulerAngles = new Vector3(0,180,180);
		yield break;
	}
	
	public IEnumerator LoadPopUps() {
		OTSprite inst = instructionsDialogInst.GetComponent<OTSprite>();
		if(inst == null) {
			inst = instructionsDialogInst.GetComponentInChildren<OTSprite>();
		}
		// 600 minus 129 puts the instructions at (110, 471); the scoreboard below goes to (20,
		// 130).
		inst = TranslateOT(inst, 110, (int)(originalPixelHeight - 129));
		OTSprite sb = assets.scoreBoard.Duplicate().GetComponent<OTSprite>();
		Static.ScoreBoard = sb.GetComponent<ScoreBoard>();
		// The scoreboard takes bonus data from the actors and the level's shot count.
		Static.ScoreBoard.LoadBonusData(data.actors);
		Static.ScoreBoard.SetPucks(data.settings.numShots);
		sb.depth = 500; 
		sb = TranslateOT(sb, 20, (int)(originalPixelHeight - 470));
		yield break;
	}

	public IEnumerator LoadBG() {
		OTSprite bg = data.settings.backGroundPrefab.Duplicate().GetComponent<OTSprite>();
		bg._position = new Vector2(xOffset, yOffset);
		bg.depth = 1000;
		// Example: with an orthographic size of 300, the background is 1050 by 600.
		bg.size = new Vector2(maxAspectRatio * Camera.main.orthographicSize * 2f, Camera.main.orthographicSize * 2f);
		yield break;
	}

	private OTSprite TranslateOT(OTSprite sprite, int x, int y) {
		sprite.position = new Vector2(x,y);
		return sprite;
	}
	
	
	public void UnloadAssets() {
		// Walks data in order: background texture, world hit box meshes, then each actor's atlas
		// and sprite textures and its hit box meshes. It finishes with a sweep of unused assets.
		Resources.UnloadAsset(data.settings.backGroundPrefab.GetComponent<OTSprite>().texture);
		for(int i=0; i<data.hitBoxes.Count; i++) {
			Resources.UnloadAsset(data.hitBoxes[i].colliderGeoPrefab.GetComponent<MeshFilter>().sharedMesh);
		}
		for(int i=0; i<data.actors.Count; i++) {
			Resources.UnloadAsset(data.actors[i].atlas.GetComponent<OTSpriteAtlasSparrow>().texture);
			Resources.UnloadAsset(data.actors[i].defn.GetComponent<OTAnimatingSprite>().texture);
			for(int j=0; j<data.actors[i].hitBoxes.Count; j++) {
				Resources.UnloadAsset(data.actors[i].hitBoxes[j].colliderGeoPrefab.GetComponent<MeshFilter>().sharedMesh);
			}
		}
		Resources.UnloadUnusedAssets();
	}

	public bool Ready() {
		// Also true when there are no actors.
		for(int i=0; i<actorData.Count; i++) {
			if(!actorData[i].atlas.done) {
				return false;
			}
		}
		return true;
	}
}


/// <summary>
/// Holds the objects built for one Actor entry; LoadPlayer and LoadAnimations fill it in step by
/// step.
/// </summary>
[Serializable]
public class ActorMetaData {
	public OTAnimatingSprite sprite;
	public OTSpriteAtlasSparrow atlas;
	public OTAnimation anim;
	public Actor act;
}
