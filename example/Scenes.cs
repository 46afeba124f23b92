// The host's scene builders: each scene holds only the objects and references its scripts use (the Unity
// scenes are not written as files). Screen and world share units: 760 × 600, camera centred at (380, 300).
// Clickable objects sit at z -1500, in front of the level colliders (z 0 to -1000).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public partial class Host
{
    /// <summary>
    /// Prefabs and assets that MakeAssets builds once and that the scene builders reuse on every
    /// load.
    /// </summary>
    ScreenFader faderPrefab;
    OTAnimation menuAnimation;
    GameObject actorPrefab;
    GlobalAssets globalAssets;

    void MakeAssets()
    {
        // settings is set inside the Engine.Assets callback and read just after it, when the atlas
        // path is built.
        ImportSettings settings = null;
        Engine.Assets(() =>
        {
            settings = ScriptableObject.CreateInstance<ImportSettings>();
            // Each level's folder is Assets/assets/ followed by its id, for example
            // Assets/assets/Pond.
            foreach (string id in Levels)
                settings.levelLocations.Add(new LevelLocation { name = id, relativeFolderPath = "Assets/assets/" + id });
            LevelImporter.Import(settings);
        });

        // The menu's player sprite uses the placeholder atlas, read once as the atlas does on its first frame.
        OTSpriteAtlasSparrow atlas = new GameObject("placeholder").AddComponent<OTSpriteAtlasSparrow>();
        string atlasFile = Path.Combine(settings.commonPath, "placeholder.xml");
        // The atlas file is read from the project folder, the parent of dataPath. The TextAsset
        // keeps the relative path as its name.
        atlas.atlasDataFile = new TextAsset { name = atlasFile, text = File.ReadAllText(Path.Combine(Directory.GetParent(Application.dataPath).FullName, atlasFile)) };
        Engine.Frame();

        Engine.Assets(() =>
        {
            menuAnimation = new GameObject("menu_anim").AddComponent<OTAnimation>();
            Support.Build(menuAnimation, atlas);

            GameObject fader = new GameObject("ScreenFader");
            faderPrefab = fader.AddComponent<ScreenFader>();
            faderPrefab.fadeOverlay = fader.AddComponent<GUITexture>();
            faderPrefab.throbber = Child("Throbber", fader.transform, 0, 0).AddComponent<Throbber>();

            foreach (string id in Levels)
            {
                // One instructions dialog per level, named "<id>_instructions", sits at z -1600 in
                // front of the clickable layer.
                GameObject dialog = Child(id + "_instructions", null, 380, 300, -1600);
                dialog.AddComponent<OTSprite>();
                Instructions instructions = dialog.AddComponent<Instructions>();
                instructions.header = Text("header", dialog.transform, 0, 60);
                instructions.startBtn = Button("Start", dialog.transform, 200, -100);
                instructions.headerFontId = "headerFont";
            }

            GameObject board = Child("ScoreBoard", null, 0, 0, -1500);
            board.AddComponent<OTSprite>();
            ScoreBoard scoreBoard = board.AddComponent<ScoreBoard>();
            scoreBoard.text = Text("score", board.transform, 0, 0);
            scoreBoard.numberFontId = "numberFont";
            // Six shot icons named shot1 to shot6 sit at x 20 to 120, 20 apart, under the score.
            // Show counts the ones whose renderer is enabled.
            for (int i = 1; i <= 6; i++) scoreBoard.puckIcons.Add(Sprite("shot" + i, board.transform, 20 * i, -30).gameObject);
            globalAssets = ScriptableObject.CreateInstance<GlobalAssets>();
            // The score board reaches the Main scene through globalAssets, which MainScene passes
            // to SceneLoader.
            globalAssets.scoreBoard = board;

            actorPrefab = new GameObject("actor");
            actorPrefab.AddComponent<AnimatedActor>();
            // The form prefabs are made in the same assets block, after the other prefabs.
            MakeFormAssets();
        });
    }

    /// <summary>
    /// An object with no parent and z 0 is placed at z -1500, the clickable layer; any other z is
    /// kept. With a parent, the position is local to it, since the parent is set before
    /// localPosition.
    /// </summary>
    static GameObject Child(string name, Transform parent, float x, float y, float z = 0)
    {
        GameObject g = new GameObject(name);
        if (parent == null) z = z == 0 ? -1500 : z;
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static OTSprite Sprite(string name, Transform parent, float x, float y)
    {
        return Child(name, parent, x, y).AddComponent<OTSprite>();
    }

    static OTTextSprite Text(string name, Transform parent, float x, float y)
    {
        return Child(name, parent, x, y).AddComponent<OTTextSprite>();
    }

    static ButtonSprite Button(string name, Transform parent, float x, float y)
    {
        GameObject g = Child(name, parent, x, y);
        ButtonSprite button = g.AddComponent<ButtonSprite>();
        // Buttons get a 100 × 40 collider. Show reads a button as enabled from whether its
        // "active" sprite's renderer is enabled.
        g.AddComponent<BoxCollider>().size = new Vector3(100, 40, 10);
        button.active = Sprite(name + " active", g.transform, 0, 0);
        button.disabled = Sprite(name + " disabled", g.transform, 0, 0);
        return button;
    }

    static ToggleButton Toggle(string name, Transform parent, float x, float y)
    {
        GameObject g = Child(name, parent, x, y);
        ToggleButton toggle = g.AddComponent<ToggleButton>();
        // Toggles get a smaller 60 × 40 collider, with on and off sprites as children.
        g.AddComponent<BoxCollider>().size = new Vector3(60, 40, 10);
        toggle.on_state = Sprite(name + " on", g.transform, 0, 0);
        toggle.off_state = Sprite(name + " off", g.transform, 0, 0);
        return toggle;
    }

    static ToggleImage Image(string name, Transform parent, float x, float y, bool visible = false)
    {
        ToggleImage image = Child(name, parent, x, y).AddComponent<ToggleImage>();
        // visible defaults to false; the trophy case is the only builder here that passes true.
        image.visible = visible;
        image.on_state = Sprite(name + " on", image.transform, 0, 0);
        image.off_state = Sprite(name + " off", image.transform, 0, 0);
        return image;
    }

    static void Camera(bool ui = false)
    {
        GameObject g = new GameObject("Main Camera");
        // The camera sits at (380, 300) and 2000 units toward the viewer. An orthographic size of
        // 300 makes the view 600 units tall, matching the screen.
        g.transform.position = new Vector3(380, 300, -2000);
        g.AddComponent<Camera>().orthographicSize = 300;
        if (ui) g.AddComponent<UICamera>();
    }

    void LockerRoomScene()
    {
        Camera();
        new GameObject("SceneClicks").AddComponent<SceneClicks>();
        GameObject menu = Child("LockerRoom", null, 0, 0);
        LockerRoom room = menu.AddComponent<LockerRoom>();
        room.prefab = faderPrefab;
        room.playBtn = Button("Play", menu.transform, 560, 420);
        room.levelselect = Button("Level select", menu.transform, 560, 360);
        room.trophyRoom = Button("Trophy room", menu.transform, 560, 300);
        room.achievements = Button("Achievements", menu.transform, 480, 120);
        room.leaderboards = Button("Leaderboards", menu.transform, 640, 120);
        room.infoButton = Button("Info", menu.transform, 710, 560);
        room.tbtn = Toggle("Audio", menu.transform, 50, 560);
        room.signIn = Toggle("Sign in", menu.transform, 130, 560);
        // The player sprite is not under the menu and keeps z -100, so it lies behind the
        // clickable buttons.
        GameObject player = Child("player", null, 200, 280, -100);
        player.AddComponent<OTAnimatingSprite>()._animation = menuAnimation;
        player.AddComponent<PlayerSpriteControl>();
    }

    void LevelSelectScene()
    {
        Camera();
        new GameObject("SceneClicks").AddComponent<SceneClicks>();
        Slider slider = Child("Slider", null, 0, 0).AddComponent<Slider>();
        slider.prefab = faderPrefab;
        for (int i = 0; i < Levels.Length; i++)
        {
            // Card i sits at x 123 + 257i; for example, index 2 is at 637. Later cards fall past
            // the 760-wide view, where Click reports them as off screen.
            GameObject card = Child(Levels[i], slider.transform, 123 + 257 * i, 300);
            LevelCard level = card.AddComponent<LevelCard>();
            level.selectBtn = Button("select", card.transform, 0, 0);
            level.infoPanels = Child("info", card.transform, 0, -80);
            Sprite("panel", level.infoPanels.transform, 0, 0);
            level.scoreText = Text("score", level.infoPanels.transform, 0, 0);
            level.bronze = Image("bronze", card.transform, -60, 80);
            level.silver = Image("silver", card.transform, 0, 80);
            level.gold = Image("gold", card.transform, 60, 80);
            level.all = Image("all", card.transform, -30, 120);
            level.bonus = Image("bonus", card.transform, 30, 120);
            slider.levels.Add(level);
        }
        // Left, Right and Back are not children of the slider, so moving its transform leaves them
        // in place.
        slider.leftBtn = Button("Left", null, 30, 300);
        slider.rightBtn = Button("Right", null, 730, 300);
        slider.back = Button("Back", null, 60, 560);
    }

    void TrophyCaseScene()
    {
        Camera();
        new GameObject("SceneClicks").AddComponent<SceneClicks>();
        CaseSlider slider = Child("CaseSlider", null, 0, 0).AddComponent<CaseSlider>();
        for (int i = 0; i < Levels.Length; i++)
        {
            CaseCard card = Child(Levels[i], slider.transform, 123 + 257 * i, 300).AddComponent<CaseCard>();
            card.bronze = Image("bronze", card.transform, -60, 0, true);
            card.silver = Image("silver", card.transform, 0, 0, true);
            card.gold = Image("gold", card.transform, 60, 0, true);
            card.all = Image("all", card.transform, -30, -60, true);
            card.bonus = Image("bonus", card.transform, 30, -60, true);
        }
        slider.leftBtn = Button("Left", null, 30, 300);
        slider.rightBtn = Button("Right", null, 730, 300);
        slider.back = Button("Back", null, 60, 560);
    }

    void RulesScene()
    {
        Camera();
        // The Rules scene has no SceneClicks and no colliders. Its buttons can only be reached
        // through the GUI fallback in Click.
        Child("Rules", null, 0, 0).AddComponent<RulesView>().skin = new GUISkin();
    }

    void MainScene()
    {
        Camera();
        new GameObject("SceneClicks").AddComponent<SceneClicks>();
        GameObject control = new GameObject("SceneControl");
        control.AddComponent<AudioSource>();
        SceneControl sceneControl = control.AddComponent<SceneControl>();
        sceneControl.back = Button("Back", null, 60, 570);
        sceneControl.faderPrefab = faderPrefab;

        GameObject sounds = new GameObject("SoundBank");
        sounds.AddComponent<AudioSource>();
        sounds.AddComponent<SoundBank>();

        FontManager fonts = new GameObject("FontManager").AddComponent<FontManager>();
        foreach (string font in new[] { "headerFont", "numberFont" })
            fonts.fonts.Add(Child(font, fonts.transform, 0, 0).AddComponent<OTSpriteAtlasBMFontXml>());

        GameObject medals = Child("MedalPanel", null, 0, 0);
        MedalPanel panel = medals.AddComponent<MedalPanel>();
        panel.bronzeText = Text("bronze", medals.transform, 600, 580);
        panel.silverText = Text("silver", medals.transform, 660, 580);
        panel.goldText = Text("gold", medals.transform, 720, 580);

        // The puck and ball are built the same way; SceneLoader receives both, and the shooter
        // uses the puck.
        Puck puck = Projectile("puck"), ball = Projectile("ball");
        GameObject player = Child("Control", null, 380, 80, -10);
        Control shooter = player.AddComponent<Control>();
        shooter.targeterArm = Sprite("arm", player.transform, 0, 0).transform;
        // The aiming arm is a sprite stretched to 129 units in y.
        shooter.targeterArm.localScale = new Vector3(1, 129, 1);
        shooter.launchPoint = Child("LaunchPoint", player.transform, 0, 0).transform;
        // The launch point is turned 270 degrees about x.
        shooter.launchPoint.localEulerAngles = new Vector3(270, 0, 0);
        shooter.launchPoint.gameObject.AddComponent<LaunchPoint>();
        shooter.puck = puck;
        shooter.maxPower = 1;

        SceneLoader loader = new GameObject("SceneLoader").AddComponent<SceneLoader>();
        loader.colliderParent = new GameObject("Colliders");
        loader.actorPrefab = actorPrefab;
        loader.puck = puck;
        loader.ball = ball;
        loader.assets = globalAssets;
    }

    static Puck Projectile(string name)
    {
        GameObject g = Child(name, null, 380, 80, -10);
        g.transform.localScale = new Vector3(20, 20, 1);
        // The projectile starts hidden, with its collider and Puck component disabled, at the
        // shooter's position and 20 units wide.
        g.AddComponent<OTSprite>().renderer.enabled = false;
        g.AddComponent<BoxCollider>().enabled = false;
        Puck puck = g.AddComponent<Puck>();
        puck.friction = 0.02f;
        puck.enabled = false;
        return puck;
    }

    void ScoreScreenScene()
    {
        Camera();
        new GameObject("SceneClicks").AddComponent<SceneClicks>();
        GameObject root = Child("ScoreScreen", null, 0, 0);
        ScoreScreen screen = root.AddComponent<ScoreScreen>();
        screen.scoreText = Text("score", root.transform, 380, 400);
        screen.titleText = Text("title", root.transform, 380, 500);
        screen.bronze = Image("bronze", root.transform, 300, 300);
        screen.silver = Image("silver", root.transform, 380, 300);
        screen.gold = Image("gold", root.transform, 460, 300);
        // Collects each level's available badges in Levels order into one list. Each badge becomes
        // an image named "Badge_" plus the badge, placed 40 apart from x 100.
        List<string> badges = Levels.SelectMany(GameState.GetAvailableBadges).ToList();
        for (int i = 0; i < badges.Count; i++)
            screen.badges.Add(Image("Badge_" + badges[i], root.transform, 100 + 40 * i, 200));
        screen.replay = Button("Replay", root.transform, 200, 80);
        screen.next = Button("Next", root.transform, 380, 80);
        screen.lockerroom = Button("Lockerroom", root.transform, 560, 80);
    }
}
