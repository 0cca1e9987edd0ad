// Builds what each scene file would hold: the objects that the scripts read, wired as Unity's
// inspector would wire them, with blank placeholders for the art.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Scenes
{
    public const int GroundLayer = 8;

    /// <summary>
    /// Engine.Frame calls this at the end of a frame that asked for a load, after the previous
    /// scene's non-persistent root objects are gone. Each known name builds its objects from
    /// scratch.
    /// </summary>
    public static void Build(string name)
    {
        if (name == "Splash")
        {
            Common();
            Obj("SplashManager").AddComponent<SplashManager>();
        }
        else if (name == "Menu")
        {
            Menu();
        }
        else if (name == "LvlEIntro")
        {
            Intro();
        }
        else if (name.Length == 7 && name.StartsWith("Lvl") && "EGI".Contains(name[3]) && name[4] == '0' && name[6] == '0')
        {
            Level();
        }
        else
        {
            // An unknown name logs an error and builds nothing, leaving only what survived the
            // unload.
            Debug.LogError("No scene named " + name);
        }
    }

    /// <summary>
    /// Makes a named object, parented when a parent is given, at local position (x, y, 0), and sets
    /// it active or inactive last. Callers add components to the object it returns.
    /// </summary>
    public static GameObject Obj(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Adds a T and returns the object rather than the component, so calls can nest:
    /// With&lt;BloomOptimized&gt;(With&lt;NoiseAndGrain&gt;(cam)) puts both effects on the camera.
    /// </summary>
    static GameObject With<T>(GameObject go) where T : Component
    {
        go.AddComponent<T>();
        return go;
    }

    /// <summary>
    /// All four known scene kinds start here, with a GameData object and a Fader on a
    /// sprite-rendered object that gets a new mixer. Level keeps the returned Fader for
    /// GameManager.
    /// </summary>
    static Fader Common()
    {
        Obj("GameData").AddComponent<GameData>();
        Fader fader = With<SpriteRenderer>(Obj("Fader")).AddComponent<Fader>();
        fader.mainMixer = new AudioMixer();
        return fader;
    }

    static void Menu()
    {
        Common();
        MenuManager menu = Obj("Menu").AddComponent<MenuManager>();
        menu.smoothTime = 0.3f;
        menu.slideObj = Obj("Slide");
        menu.starsObj = Obj("Stars");
        menu.europaDialogObj = Obj("EuropaSandboxDialog", null, false);
        menu.btnGanymede = With<Button>(Obj("BtnGanymede"));
        menu.btnIo = With<Button>(Obj("BtnIo"));
        // With returned the objects, so each Button is fetched back to make both moon buttons
        // start non-interactable.
        menu.btnGanymede.GetComponent<Button>().interactable = false;
        menu.btnIo.GetComponent<Button>().interactable = false;
        menu.btnGanymedeIap = Obj("BtnGanymedeIap");
        menu.btnIoIap = Obj("BtnIoIap");
        Obj("DevModeStatus").AddComponent<DevModeStatus>().devText = With<Text>(Obj("DevText", null, false));
        Obj("VideoModeStatus").AddComponent<VideoModeStatus>().videoText = With<Text>(Obj("VideoText", null, false));
        Obj("SandboxDialogBtn").AddComponent<SandboxDialogBtn>().starTextObj = With<Text>(Obj("SandboxStars"));
    }

    static void Intro()
    {
        Common();
        // The intro camera is tagged MainCamera and sits at (60, 40) with orthographic size 40, so
        // it shows y from 0 to 80.
        GameObject cam = With<Camera>(Obj("Main Camera", null, true, 60, 40));
        cam.tag = "MainCamera";
        cam.GetComponent<Camera>().orthographicSize = 40;
        cam.AddComponent<CameraLvlEIntro>();
        StoryLvl000 story = Obj("Story").AddComponent<StoryLvl000>();
        // The story steps run in order: two narratives, then an inactive object whose
        // ActionFadeToScene, added through index 2 below, names the moon europa.
        story.storyObj = new[] { Narrative("Narrative1"), Narrative("Narrative2"), Obj("FadeToScene", null, false) };
        story.storyObj[2].AddComponent<ActionFadeToScene>().moon = "europa";
    }

    /// <summary>
    /// Builds an inactive Text object whose Narrative, with sound on, is given placeholder text
    /// made from the name, such as "Narrative1 text, typed.".
    /// </summary>
    static GameObject Narrative(string name)
    {
        GameObject go = With<Text>(Obj(name, null, false));
        Narrative narrative = go.AddComponent<Narrative>();
        narrative.playSound = true;
        narrative.textData = name + " text, typed.";
        narrative.textSpeed = 0.05f;
        narrative.fadeSpeed = 0.5f;
        return go;
    }

    static GameObject Part<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        return With<T>(Obj(name, parent, active));
    }

    /// <summary>
    /// Puts an active group under parent, with one child GameBtn object per name in the order
    /// given. In Level, every parent is the inactive Controls object, so no group is active in
    /// hierarchy until Controls is.
    /// </summary>
    static GameObject Group(GameObject parent, string name, params string[] buttons)
    {
        GameObject group = Obj(name, parent);
        foreach (string button in buttons)
        {
            Part<GameBtn>(button, group);
        }
        return group;
    }

    static GameObject Lander(int mask)
    {
        GameObject go = With<Rigidbody2D>(Obj("Lander"));
        Lander lander = go.AddComponent<Lander>();
        lander.lM = mask;
        lander.enginePower = 6;
        lander.fuelBurn = 0.05f;
        lander.mainEnginePos = Obj("EnginePos", go, true, 0, 0.5f).transform;
        lander.enginePSObj = Part<ParticleSystem>("Flame", go);
        lander.engineSFXObj = Part<AudioSource>("EngineSfx", go, false);
        lander.engineScatterObj = Obj("Dust", go);
        Part<ParticleSystem>("DustParticles", lander.engineScatterObj);
        lander.thrusterSFXObj = Part<AudioSource>("ThrusterSfx", go, false);
        lander.lhsThrusterPSObj = new[] { Part<ParticleSystem>("LhsThruster", go) };
        lander.rhsThrusterPSObj = new[] { Part<ParticleSystem>("RhsThruster", go) };
        lander.bodyObj = Obj("Body", go);
        lander.explodeObj = Obj("Explosion", go, false);
        return go;
    }

    /// <summary>
    /// Makes a collider on layer 8, centred at (x, y) with the full width and height given. Ground
    /// spans x from -750 to 750 and y from -10 to 0, and Platform's top lies at y 30.
    /// </summary>
    static void Box(string name, float x, float y, float width, float height)
    {
        GameObject go = Obj(name, null, true, x, y);
        go.layer = GroundLayer;
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    }

    /// <summary>
    /// Returns an inactive ActionUnlockControls object with a 0.5 delay and next as its follow-on,
    /// so it can go straight into another step's nextObj.
    /// </summary>
    static GameObject Unlock(string name, GameObject next)
    {
        ActionUnlockControls unlock = Obj(name, null, false).AddComponent<ActionUnlockControls>();
        unlock.delay = 0.5f;
        unlock.nextObj = next;
        return unlock.gameObject;
    }

    static void Level()
    {
        Fader fader = Common();
        // 1 << 8 = 256 selects only layer 8, the layer Box gives the ground; the lander and radar
        // use this mask.
        int mask = 1 << GroundLayer;

        // The level camera sits at (0, 40) with size 40, so it sees y from 0 to 80. Both image
        // effects go on the same object.
        GameObject cam = With<Camera>(Obj("Main Camera", null, true, 0, 40));
        cam.tag = "MainCamera";
        cam.GetComponent<Camera>().orthographicSize = 40;
        With<BloomOptimized>(With<NoiseAndGrain>(cam));
        CameraScript camera = cam.AddComponent<CameraScript>();
        camera.stars = Obj("Stars");
        camera.starsFactor = 0.5f;
        camera.fogObj = Obj("Fog");
        camera.snowObj = Obj("Snow", null, false);
        camera.quakeAmt = 1;
        camera.quakeStep = 0.1f;
        camera.quakeTime = 1;

        // The UI root starts inactive, so the fuel bar, radar and survivor text under it are
        // inactive in hierarchy until it is switched on.
        GameObject ui = With<UiManager>(Obj("UI", null, false));
        GameObject fuel = With<Fuel>(Part<Image>("Fuel", ui));
        Radar radar = Obj("Radar", ui).AddComponent<Radar>();
        radar.lM = mask;
        radar.blipObj = Part<Image>("Blip", null, false);
        radar.objectiveBlipObj = Part<Image>("ObjectiveBlip", null, false);
        // Program.Status prints this Text's content as the survivors field.
        GameObject survivorText = Part<Text>("LoneSurvivorText", ui);
        Obj("BtnChange", ui);

        ControlManager controls = Obj("ControlManager").AddComponent<ControlManager>();
        controls.controlsObj = Obj("Controls", null, false);
        controls.stdControlObj = Group(controls.controlsObj, "StdControls", "LhsBtn", "RhsBtn");
        controls.carrierControlObj = Group(controls.controlsObj, "CarrierControls", "MainBtn");
        controls.dirControlObj = Group(controls.controlsObj, "DirControls", "LhsDirBtn", "RhsDirBtn");
        controls.gearControlObj = Group(controls.controlsObj, "GearControls", "GearBtn");
        controls.doorControlObj = Group(controls.controlsObj, "DoorControls", "DoorBtn");
        controls.craneControlObj = Group(controls.controlsObj, "CraneControls", "UpBtn", "DownBtn");
        controls.magnetControlObj = Group(controls.controlsObj, "MagnetControls", "MagnetBtn");

        GameObject lander = Lander(mask);
        Box("Ground", 0, -5, 1500, 10);
        Box("Platform", 0, 29.5f, 20, 1);

        // The level's steps are built last to first because each step needs its successor.
        // StartLevel, after a delay of 1, leads to UnlockControls, then to Objective at (0, 30) on
        // the platform top, then to UnlockControlsAgain, and finally to ObjectiveExit at (0, 100).
        GameObject exit = With<ObjectiveExit>(Obj("ObjectiveExit", null, false, 0, 100));
        GameObject objective = With<SpriteRenderer>(Obj("Objective", null, false, 0, 30));
        objective.AddComponent<Objective>().nextObj = Unlock("UnlockControlsAgain", exit);
        ActionStartLevel start = Obj("StartLevel", null, false).AddComponent<ActionStartLevel>();
        start.delay = 1;
        start.nextObj = Unlock("UnlockControls", objective);

        // The survivor is active at (0, 15) and tagged LoneSurvivor. Its ObjectiveHidden leaves
        // controls on and leads to the inactive SurvivorFound object.
        GameObject survivor = Obj("LoneSurvivor", null, true, 0, 15);
        survivor.tag = "LoneSurvivor";
        ObjectiveHidden hidden = survivor.AddComponent<ObjectiveHidden>();
        hidden.disableControls = false;
        hidden.nextObj = Obj("SurvivorFound", null, false);

        CheckPointManager checkPoints = Obj("CheckPointManager").AddComponent<CheckPointManager>();
        // The checkpoint manager starts from the StartLevel object and holds one state with one
        // record at Checkpoint0, the origin, with both flags false.
        checkPoints.startObj = new[] { start.gameObject };
        checkPoints.checkPoint = new[] { new CheckState { data = new[] { new CheckData { tra = Obj("Checkpoint0").transform } } } };
        Obj("ShowUI").AddComponent<ActionShowUI>();

        LevelSpecific level = Obj("LevelSpecific").AddComponent<LevelSpecific>();
        level.isLevel = true;
        level.playerObjs = new[] { lander };

        // GameManager is built after everything it points to, reusing the Fader from Common, the
        // camera, the UI root and the survivor Text.
        GameManager gm = Obj("GameManager").AddComponent<GameManager>();
        gm.faderObj = fader.gameObject;
        gm.cameraObj = cam;
        gm.controlManagerObj = controls.gameObject;
        gm.uiManagerObj = ui;
        gm.radarObj = radar.gameObject;
        gm.fuelObj = fuel;
        gm.checkpointObj = Part<Checkpoint>("Checkpoint", null, false);
        gm.loneSurvivorTextObj = survivorText;
        gm.gameFailedObj = Obj("GameFailed", null, false);
        gm.gameOptionsObj = Obj("Options", null, false);
        gm.btnInvertObj = new[] { With<InvertBtn>(Part<Image>("BtnInvert", gm.gameOptionsObj)) };
        gm.helpCarrierObj = Obj("HelpCarrier", null, false);
        gm.helpLanderObj = Obj("HelpLander", null, false);

        // The inactive result panel has nine inactive images: a plain and a pass image for each of
        // restart, hidden and no-damage, plus one image for each star count from 1 to 3.
        GameObject panel = Obj("GameComplete", null, false);
        GameComplete complete = panel.AddComponent<GameComplete>();
        complete.restartObj = Part<Image>("Restart", panel, false);
        complete.restartObjPass = Part<Image>("RestartPass", panel, false);
        complete.hiddenObj = Part<Image>("Hidden", panel, false);
        complete.hiddenObjPass = Part<Image>("HiddenPass", panel, false);
        complete.noDamageObj = Part<Image>("NoDamage", panel, false);
        complete.noDamageObjPass = Part<Image>("NoDamagePass", panel, false);
        complete.stars1Obj = Part<Image>("Stars1", panel, false);
        complete.stars2Obj = Part<Image>("Stars2", panel, false);
        complete.stars3Obj = Part<Image>("Stars3", panel, false);
        gm.gameCompleteObj = panel;
    }
}
