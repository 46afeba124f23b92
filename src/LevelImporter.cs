using UnityEngine;
using System.Collections.Generic;
using System.IO;
using JsonFx.Json;

/// <summary>
/// Turns the level folders named in ImportSettings into SceneData assets, as the editor import did:
/// each folder's level.json is read into SceneData and the prefabs SceneLoader duplicates are built.
/// File paths in the level data are relative to the project folder.
/// </summary>
public class LevelImporter
{
    public static List<SceneData> Import(ImportSettings settings)
    {
        List<SceneData> levels = new List<SceneData>();
        settings.levelLocations.ForEach(location => levels.Add(Import(location)));
        return levels;
    }

    /// <summary>
    /// The SceneData is named after the location, so Resources.Load finds it by level id.
    /// </summary>
    public static SceneData Import(LevelLocation location)
    {
        string project = Directory.GetParent(Application.dataPath).FullName;
        SceneData data = JsonReader.Deserialize<SceneData>(File.ReadAllText(Path.Combine(project, location.relativeFolderPath, "level.json")));
        data.name = location.name;

        BuildActor(data.playerData, location.name + "_player", project);
        data.actors.ForEach(actor => {
            BuildActor(actor, location.name + "_" + actor.id, project);
            actor.hitBoxes.ForEach(hb => hb.colliderGeoPrefab = ColliderPrefab(actor.id + "_hitbox", hb.colliderVects));
        });
        data.hitBoxes.ForEach(hb => hb.colliderGeoPrefab = ColliderPrefab(location.name + "_world", hb.vects));

        GameObject background = new GameObject(location.name + "_background");
        background.AddComponent<OTSprite>().texture = new Texture { name = data.settings.background };
        data.settings.backGroundPrefab = background;

        data.sounds.ForEach(sound => sound.clip = new AudioClip { name = sound.file });
        return data;
    }

    /// <summary>
    /// Atlas, animation and sprite definition prefabs; the atlas data is the file the actor names.
    /// </summary>
    private static void BuildActor(Actor actor, string name, string project)
    {
        actor.atlas = new GameObject(name + "_atlas");
        OTSpriteAtlasSparrow atlas = actor.atlas.AddComponent<OTSpriteAtlasSparrow>();
        atlas.atlasDataFile = new TextAsset { name = actor.file, text = File.ReadAllText(Path.Combine(project, actor.file)) };
        atlas.texture = new Texture { name = actor.file };

        actor.anim = new GameObject(name + "_anim");
        actor.anim.AddComponent<OTAnimation>().fps = actor.framerate;

        actor.defn = new GameObject(actor.id);
        actor.defn.AddComponent<OTAnimatingSprite>().texture = atlas.texture;
    }

    private static GameObject ColliderPrefab(string name, List<Vector2> outline)
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<MeshFilter>().sharedMesh = new Extruder().Extrude(outline, 0, 0);
        prefab.AddComponent<MeshRenderer>();
        return prefab;
    }
}
