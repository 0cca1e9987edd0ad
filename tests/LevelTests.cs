/*
 * Loads level scenes and checks the game's level flow: start-up, timed action chains, on-screen
 * controls, vehicle switching, options, failure, checkpoints, star scoring, the radar, the camera
 * and the sliding UI. Each test moves time forward with Engine.Frame and Engine.Run, some while
 * holding a key string, and then reads state from the GameManager, the static GameData and the
 * saved text. A test that checks several situations calls Restart between them and loads a fresh
 * level each time. Manager and Controls are read again after each load, because a reloaded scene
 * brings a new GameManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LevelTests : World
{
    /// <summary>
    /// Looked up on each use so that it follows whichever GameManager is current after a scene
    /// load.
    /// </summary>
    static ControlManager Controls
    {
        get { return Manager.controlManagerObj.GetComponent<ControlManager>(); }
    }

    [Fact]
    public void LevelStartReadsTheSceneMakesPlayerZeroActiveAndSaves()
    {
        // The asserts show that loading LvlE030 records Europa level 3 and one play in the save,
        // and that the survivor text starts at zero of one.
        Load("LvlE030");
        GameManager gm = Manager;
        Assert.True(gm.isLevel);
        Assert.Equal("Lander", gm.playerObj.name);
        Assert.Equal("0/1", gm.loneSurvivorTextObj.GetComponent<Text>().text);
        Assert.Equal(50, gm.playerZoom);
        Assert.Equal(0, gm.viewOffset);
        Assert.True(Controls.stdControlObj.activeSelf);
        Assert.False(gm.controlsActive);
        Assert.Equal("europa", GameData.gD.moon);
        Assert.Equal(3, GameData.gD.europaLevel);
        Assert.Contains("\"noPlays\":1", SaveFile);

        Restart();
        Build("LvlG020");
        // With isLevel off and ShowUI inactive before the first frame, the start sequence is
        // skipped: no StartLevel object appears, and controls and UI are live at once.
        GameObject.Find("LevelSpecific").GetComponent<LevelSpecific>().isLevel = false;
        GameObject.Find("ShowUI").SetActive(false);
        Engine.Frame();
        Assert.Null(GameObject.Find("StartLevel"));
        Assert.True(Manager.controlsActive);
        Assert.True(Manager.uiManagerObj.activeSelf);
        Assert.Equal(new Vector2(0, -3), Physics2D.gravity);
        Assert.Equal("ganymede", GameData.gD.moon);
        Assert.Equal(2, GameData.gD.ganymedeLevel);
    }

    [Fact]
    public void SequenceStepsRunAfterTheirDelays()
    {
        // After a normal level load, StartLevel is removed after about a second, and controls come
        // on within a further half second.
        Load("LvlE010");
        Assert.True(Manager.uiManagerObj.activeSelf);
        Assert.NotNull(GameObject.Find("StartLevel"));
        Assert.Equal(new Vector2(0, -3), Physics2D.gravity);
        Engine.Run(1.1f);
        Assert.Null(GameObject.Find("StartLevel"));
        Engine.Run(0.5f);
        Assert.True(Manager.controlsActive);

        // The chain is built from its end: HideUI runs first and names SetCheckpoint as next,
        // which names Change, then Quake, then Send, each with a 0.5 s delay. Only HideUI is added
        // without the false argument.
        Static sound = Add<Static>("Static");
        ActionSendMessage send = Add<ActionSendMessage>("Send", null, false);
        send.msgObj = sound.gameObject;
        send.functionName = "Play";
        ActionQuake quake = Add<ActionQuake>("Quake", null, false);
        quake.nextObj = send.gameObject;
        quake.delay = 0.5f;
        ActionPlayerChange change = Add<ActionPlayerChange>("Change", null, false);
        change.nextObj = quake.gameObject;
        change.delay = 0.5f;
        ActionSetCheckpoint checkpoint = Add<ActionSetCheckpoint>("SetCheckpoint", null, false);
        checkpoint.checkpointNo = 1;
        checkpoint.nextObj = change.gameObject;
        checkpoint.delay = 0.5f;
        ActionHideUI hide = Add<ActionHideUI>("HideUI");
        hide.uiObj = Manager.uiManagerObj;
        hide.nextObj = checkpoint.gameObject;
        hide.delay = 0.5f;
        Engine.Frame();
        Assert.False(Manager.uiManagerObj.activeSelf);
        // After 0.55 s the checkpoint step has run, and HideUI has been removed.
        Engine.Run(0.55f);
        Assert.Equal(1, GameData.checkpointNo);
        Assert.Null(GameObject.Find("HideUI"));
        // lhsBtn is set by hand so that seeing it cleared after the next 0.55 s shows that the
        // player-change step has run.
        Manager.lhsBtn = true;
        Engine.Run(0.55f);
        Assert.False(Manager.lhsBtn);
        Engine.Run(1.1f);
        // Send and Quake stay in the scene after their turns, unlike HideUI, and the sound has
        // been started by the Play message that Send passed.
        Assert.NotNull(GameObject.Find("Send"));
        Assert.True(sound.GetComponent<AudioSource>().isPlaying);
        Assert.NotNull(GameObject.Find("Quake"));

        // A help step opens the lander help panel and pauses the game by setting the time scale to
        // 0.
        Add<ActionShowHelp>("Help").helpName = "BtnHelpLander";
        Engine.Frame();
        Assert.True(Manager.helpLanderObj.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void OnScreenButtonsSetAndClearTheirFlagsAndFlyTheLander()
    {
        GameManager gm = Level();
        // GameObject.Find only sees objects active in the hierarchy, so every control group is
        // switched on before the buttons are looked up.
        foreach (GameObject group in new[] { Controls.carrierControlObj, Controls.dirControlObj, Controls.gearControlObj, Controls.doorControlObj, Controls.craneControlObj, Controls.magnetControlObj })
        {
            group.SetActive(true);
        }
        Engine.Frame();
        foreach (string name in new[] { "LhsBtn", "RhsBtn", "LhsDirBtn", "RhsDirBtn", "MainBtn", "GearBtn", "DoorBtn", "UpBtn", "DownBtn", "MagnetBtn" })
        {
            GameBtn button = GameObject.Find(name).GetComponent<GameBtn>();
            // The flag is the button name with a lower-case first letter, e.g. "LhsDirBtn" gives
            // the GameManager field lhsDirBtn, which is read through Get.
            string flag = char.ToLower(name[0]) + name.Substring(1);
            button.OnPointerDown(new PointerEventData());
            Assert.True(Get<bool>(gm, flag), flag);
            button.OnPointerUp(new PointerEventData());
            Assert.False(Get<bool>(gm, flag), flag);
        }
        // Holding both side buttons for a second lifts the lander above y = 1.
        GameObject.Find("LhsBtn").GetComponent<GameBtn>().OnPointerDown(new PointerEventData());
        GameObject.Find("RhsBtn").GetComponent<GameBtn>().OnPointerDown(new PointerEventData());
        Engine.Run(1);
        Assert.True(gm.playerObj.transform.position.y > 1);
    }

    [Fact]
    public void ControlLayoutsFollowTheVehicleName()
    {
        Level();
        ControlManager c = Controls;
        GameObject[] groups = { c.stdControlObj, c.carrierControlObj, c.dirControlObj, c.gearControlObj, c.doorControlObj, c.craneControlObj, c.magnetControlObj };
        // Each digit stands for one group, in the order of groups, with 1 meaning active:
        // "MagBuggy" gives 1010001, i.e. the standard, direction and magnet controls.
        string[][] layouts =
        {
            new[] { "Lander", "1000000" }, new[] { "Lifter", "1000001" }, new[] { "Buggy", "1000000" },
            new[] { "MagBuggy", "1010001" }, new[] { "Carrier", "1101000" }, new[] { "Crane", "1000011" },
            new[] { "CargoCarrier", "1001100" }, new[] { "CargoBuggy", "1000100" },
        };
        foreach (string[] layout in layouts)
        {
            c.SetControls(layout[0]);
            string shown = "";
            foreach (GameObject g in groups)
            {
                shown += g.activeSelf ? "1" : "0";
            }
            Assert.Equal(layout[1], shown);
        }
        // Outside a level the carrier layout still turns the door controls on, and
        // ShowControls(false) hides the whole controls object.
        Manager.isLevel = false;
        c.SetControls("Carrier");
        Assert.True(c.doorControlObj.activeSelf);
        c.ShowControls(false);
        Assert.False(c.controlsObj.activeSelf);
    }

    [Fact]
    public void SwitchingVehicleMovesInputZoomLayoutAndCamera()
    {
        GameManager gm = Level();
        MagBuggy buggy = Rig<MagBuggy>("MagBuggy", 30, 0);
        buggy.speed = 100;
        Engine.Frame();
        // A MagBuggy becomes the second player vehicle. lhsBtn is held before the "c" frame
        // switches to the buggy, to show that switching clears held input.
        gm.playerObjs = new[] { gm.playerObjs[0], buggy.gameObject };
        gm.lhsBtn = true;
        Engine.Frame("c");
        Assert.Same(buggy.gameObject, gm.playerObj);
        Assert.Equal(25, gm.playerZoom);
        Assert.True(Controls.dirControlObj.activeSelf);
        Assert.False(gm.lhsBtn);
        Assert.True(gm.cameraObj.GetComponent<CameraScript>().smoothTime < 0.1f);
        // Holding "d" for half a second leaves the lander unturned and drives the buggy's wheel
        // hinge at the buggy's speed of 100, so input reaches only the current vehicle.
        Engine.Run(0.5f, "d");
        Assert.Equal(0, gm.playerObjs[0].transform.rotation.eulerAngles.z, 2);
        Assert.Equal(100, buggy.wheelObj[0].GetComponent<HingeJoint2D>().motor.motorSpeed);
        Engine.Frame("c");
        Assert.Equal("Lander", gm.playerObj.name);
    }

    [Fact]
    public void InvertTogglesSavesShowsAndSwapsTheThrusters()
    {
        GameManager gm = Level();
        gm.BtnOptions();
        Engine.Frame();
        Image invert = gm.btnInvertObj[0].GetComponent<Image>();
        // The first invert button is drawn at alpha 0.2 when off and 1 when on, and each toggle is
        // saved at once.
        Assert.Equal(0.2f, invert.color.a);
        gm.BtnInvert();
        Assert.Equal(1, invert.color.a);
        Assert.Contains("\"invertControls\":true", SaveFile);
        gm.BtnInvert();
        Assert.False(GameData.gD.invertControls);
        Assert.Equal(0.2f, invert.color.a);
        // A third toggle leaves invert on. With it on, holding "a" fires the right-hand thruster
        // instead of the left.
        gm.BtnInvert();
        gm.BtnOptions();
        Engine.Run(0.2f, "a");
        Lander lander = gm.playerObj.GetComponent<Lander>();
        Assert.True(lander.rhsThrusterPSObj[0].GetComponent<ParticleSystem>().isEmitting);
        Assert.False(lander.lhsThrusterPSObj[0].GetComponent<ParticleSystem>().isEmitting);
    }

    [Fact]
    public void PanelsPauseAndMenuRestartAndScreenshotButtonsWork()
    {
        GameManager gm = Level();
        // Each help or options button opens its panel and sets the time scale to 0 on the first
        // press, and reverses both on the second press.
        gm.BtnHelpCarrier();
        Assert.True(gm.helpCarrierObj.activeSelf);
        Assert.Equal(0, Time.timeScale);
        gm.BtnHelpCarrier();
        Assert.Equal(1, Time.timeScale);
        gm.BtnHelpLander();
        Assert.True(gm.helpLanderObj.activeSelf);
        gm.BtnHelpLander();
        gm.BtnOptions();
        Assert.True(gm.gameOptionsObj.activeSelf);
        Assert.Equal(0, Time.timeScale);
        gm.BtnOptions();
        Assert.False(gm.gameOptionsObj.activeSelf);
        Assert.Equal(1, Time.timeScale);
        // The "p" frame logs a screenshot name containing "screen_", and the remove-ads button
        // logs its press.
        string log = Logged(() =>
        {
            Engine.Frame("p");
            gm.BtnRemoveAds();
        });
        Assert.Contains("screen_", log);
        Assert.Contains("remove ads btn press", log);

        // Restarting while a checkpoint is recorded marks the checkpoint as used.
        GameData.checkpointNo = 1;
        gm.BtnRestart();
        Assert.True(GameData.checkpointUsed);
        GameData.checkpointNo = 0;
        // Restart and Menu each load their scene after about two seconds, and the reloaded level
        // brings a new GameManager.
        Engine.Run(2.1f);
        Assert.Equal("LvlE010", Scene);
        Assert.NotSame(gm, Manager);
        Manager.BtnMenu();
        Engine.Run(2.1f);
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void FuelShowsAndEmptyFuelOrLeavingTheAreaFailsTheLevel()
    {
        GameManager gm = Level();
        // The gauge's fillAmount tracks the fuel value to two decimals.
        Engine.Run(1, "s");
        Assert.InRange(gm.fuel, 0.9f, 0.97f);
        Assert.Equal(gm.fuel, gm.fuelObj.GetComponent<Image>().fillAmount, 2);
        // With fuelBurn at 100 the tank empties within 0.1 s. Controls go off at once, and the
        // failure panel appears between 3.8 and 4.1 s later, while the UI and control manager are
        // hidden.
        gm.playerObj.GetComponent<Lander>().fuelBurn = 100;
        Engine.Run(0.1f, "s");
        Assert.False(gm.controlsActive);
        Engine.Run(3.8f);
        Assert.False(gm.gameFailedObj.activeSelf);
        Engine.Run(0.3f);
        Assert.True(gm.gameFailedObj.activeSelf);
        Assert.False(gm.uiManagerObj.activeSelf);
        Assert.False(gm.controlManagerObj.activeSelf);

        Restart();
        gm = Level();
        // Placing the lander at y 800 counts as leaving the area: controls go off, and the level
        // fails within 4.1 s.
        gm.playerObj.transform.position = new Vector3(0, 800, 0);
        Engine.Frame();
        Assert.False(gm.controlsActive);
        Engine.Run(4.1f);
        Assert.True(gm.gameFailedObj.activeSelf);

        Restart();
        gm = Level();
        // Damage to the main engine wrecks the vehicle within 4.1 s and fails the level 4.1 s
        // after that.
        gm.playerObj.SendMessage("DamageReceiver", "mainEngine");
        Engine.Run(4.1f);
        Assert.True(gm.wrecked);
        Assert.False(gm.controlsActive);
        Engine.Run(4.1f);
        Assert.True(gm.gameFailedObj.activeSelf);
    }

    [Fact]
    public void CheckpointsAreRecordedAndAStartPastOnePlacesTheVehicles()
    {
        GameManager gm = Level();
        // SetCheckpoint records the number at once. Its notice shows by 0.5 s and is gone by 1.1
        // s.
        gm.SetCheckpoint(1);
        Assert.Equal(1, GameData.checkpointNo);
        Engine.Run(0.5f);
        Assert.True(gm.checkpointObj.activeSelf);
        Engine.Run(0.6f);
        Assert.False(gm.checkpointObj.activeSelf);

        Restart();
        Load("Splash");
        // checkpointNo is set before the level is built, so the level starts past checkpoint 1.
        GameData.checkpointNo = 1;
        Build("LvlE010");
        Carrier carrier = Rig<Carrier>("Carrier");
        GameObject.Find("LevelSpecific").GetComponent<LevelSpecific>().playerObjs = new[] { GameObject.Find("Lander"), carrier.gameObject };
        CheckPointManager manager = GameObject.Find("CheckPointManager").GetComponent<CheckPointManager>();
        GameObject spot = Obj("Checkpoint1", null, true, 40, 60);
        spot.transform.rotation = Quaternion.Euler(0, 0, 30);
        manager.startObj = new[] { manager.startObj[0], Obj("Start1", null, false) };
        // The second CheckState describes checkpoint 1. Its first entry places the lander at the
        // Checkpoint1 transform, (40, 60) turned 30 degrees. Its second entry asks for the
        // carrier's door open and foot down, which show up as slider motor speeds of 4 and 0.5.
        manager.checkPoint = new[] { manager.checkPoint[0], new CheckState { data = new[] { new CheckData { tra = spot.transform }, new CheckData { doorOpen = true, footDown = true } } } };
        Engine.Frame();
        // Near compares within 0.05, so the placed position need not be exact.
        Assert.Equal(new Vector2(40, 60), (Vector2)Manager.playerObj.transform.position, new Near());
        Assert.Equal(30, Manager.playerObj.transform.rotation.eulerAngles.z, 1);
        Assert.NotNull(GameObject.Find("Start1"));
        Assert.Equal(4, carrier.door[0].GetComponent<SliderJoint2D>().motor.motorSpeed);
        Assert.Equal(0.5f, carrier.foot[1].GetComponent<SliderJoint2D>().motor.motorSpeed);
    }

    [Fact]
    public void LevelCompleteGivesStarsByItsRulesAndOpensTheNextLevel()
    {
        // Each case is (checkpoint used, damaged, survivor found, stars, marks shown). The score
        // is one star, plus one for no damage, plus one for the survivor: undamaged and not found
        // gives 1 + 1 = 2. A used checkpoint gives 0.
        var cases = new[] { (false, false, true, 3, "RestartPass HiddenPass NoDamagePass Stars3"), (false, false, false, 2, "RestartPass Hidden NoDamagePass Stars2"),
            (false, true, true, 2, "RestartPass HiddenPass NoDamage Stars2"), (false, true, false, 1, "RestartPass Hidden NoDamage Stars1"), (true, false, true, 0, "Restart Hidden NoDamage") };
        foreach (var (used, damaged, found, stars, shown) in cases)
        {
            Restart();
            GameManager gm = Level();
            GameData.checkpointUsed = used;
            gm.damaged = damaged;
            gm.loneSurvivorCollected = found;
            gm.gameCompleteObj.SetActive(true);
            Engine.Run(9);
            string marks = "";
            // The marks are the names of the completion panel's active children, in child order,
            // joined by spaces.
            for (int i = 0; i < gm.gameCompleteObj.transform.childCount; i++)
            {
                GameObject mark = gm.gameCompleteObj.transform.GetChild(i).gameObject;
                marks += mark.activeSelf ? " " + mark.name : "";
            }
            Assert.Equal(shown, marks.Trim());
            // Three more seconds load LvlE020, store the first level's stars, and open the second
            // level.
            Engine.Run(3);
            Assert.Equal("LvlE020", Scene);
            Assert.Equal(stars, GameData.gD.europaLevelStars[0]);
            Assert.True(GameData.gD.europaLevelComplete[0] && GameData.gD.europaLevelAvailable[1]);
        }
    }

    [Fact]
    public void LevelCompleteLoadsEachMoonsNextLevelAndTheMenuAfterTheSixth()
    {
        // LvlG010 leads to LvlG020, while LvlI060 leads to the menu and is stored as complete,
        // with stars, at Io index 5.
        foreach (string[] step in new[] { new[] { "LvlG010", "LvlG020" }, new[] { "LvlI060", "Menu" } })
        {
            Restart();
            Level(step[0]).gameCompleteObj.SetActive(true);
            Engine.Run(12);
            Assert.Equal(step[1], Scene);
        }
        Assert.True(GameData.gD.ioLevelComplete[5]);
        Assert.True(GameData.gD.ioLevelStars[5] > 0);
    }

    [Fact]
    public void RadarPlacesTheObjectiveMarkerAndTerrainBlips()
    {
        GameManager gm = Level();
        GameObject objective = GameObject.Find("Objective");
        Engine.Frame();
        GameObject marker = GameObject.Find("ObjectiveBlip");
        // The marker sits at local (0, 15, 0) for the objective as placed and moves to (0, 128, 0)
        // once the objective is 1000 units up. Destroying the objective hides the marker within
        // 0.1 s.
        Assert.Equal(new Vector3(0, 15, 0), marker.transform.localPosition);
        objective.transform.position = new Vector3(0, 1000, 0);
        Engine.Frame();
        Assert.Equal(new Vector3(0, 128, 0), marker.transform.localPosition);
        Object.Destroy(objective);
        Engine.Run(0.1f);
        Assert.False(marker.activeSelf);

        gm.playerObj.transform.position = new Vector3(0, 100, 0);
        Engine.Run(0.3f);
        // Child 135 of the radar is shown at about -35 local y while the lander is at height 100,
        // and is hidden once the lander is at 600.
        Transform down = gm.radarObj.transform.GetChild(135);
        Assert.True(down.gameObject.activeSelf);
        Assert.InRange(down.localPosition.y, -35.2f, -34.8f);
        gm.playerObj.transform.position = new Vector3(0, 600, 0);
        Engine.Run(0.3f);
        Assert.False(down.gameObject.activeSelf);
    }

    [Fact]
    public void CameraZoomsFollowsMovesTheStarsShakesAndTogglesEffects()
    {
        GameManager gm = Level();
        CameraScript camera = gm.cameraObj.GetComponent<CameraScript>();
        gm.playerObj.transform.position = new Vector3(20, 0, 0);
        // After three seconds the camera has settled: its size is 50, it follows the lander to x
        // 20, and the stars sit at half that, x 10.
        Engine.Run(3);
        Assert.Equal(50, Camera.main.orthographicSize, 0);
        Assert.Equal(20, camera.transform.position.x, 1);
        Assert.Equal(10, camera.stars.transform.position.x, 1);
        camera.Quake(1);
        Engine.Run(0.05f);
        Assert.NotEqual(20, camera.transform.position.x, 3);
        // A second Quake, started after the first has had 1.1 s to end, still shakes the camera.
        Engine.Run(1.1f);
        camera.Quake(1);
        Engine.Run(0.05f);
        Assert.NotEqual(20, camera.transform.position.x, 2);
        // Each toggle flips its effect once: fog ends off, snow on, and the noise and bloom image
        // effects disabled.
        camera.fogBtn();
        camera.snowBtn();
        camera.NoiseBtn();
        camera.BloomBtn();
        Assert.False(camera.fogObj.activeSelf);
        Assert.True(camera.snowObj.activeSelf);
        Assert.False(camera.GetComponent<UnityStandardAssets.ImageEffects.NoiseAndGrain>().enabled);
        Assert.False(camera.GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().enabled);
    }

    [Fact]
    public void UiSlidesInHidesTheChangeButtonAndStopsAfterFiveSeconds()
    {
        Load("LvlE010");
        GameObject fuel = Manager.fuelObj;
        // At load the fuel gauge sits 250 to 300 units above its place. By 5.1 s it has slid to
        // within one unit of 0, and UiManager is disabled.
        Assert.InRange(fuel.transform.localPosition.y, 250, 300);
        Assert.Null(GameObject.Find("BtnChange"));
        Engine.Run(5.1f);
        Assert.InRange(fuel.transform.localPosition.y, 0, 1);
        Assert.False(Manager.uiManagerObj.GetComponent<UiManager>().enabled);
    }
}

/// <summary>
/// A tolerant Vector2 comparer for Assert.Equal: vectors within 0.05 of each other count as equal.
/// </summary>
class Near : System.Collections.Generic.IEqualityComparer<Vector2>
{
    public bool Equals(Vector2 a, Vector2 b)
    {
        return Vector2.Distance(a, b) < 0.05f;
    }

    public int GetHashCode(Vector2 v)
    {
        // A constant hash stops vectors that are equal within the tolerance from being told apart
        // by hash, since nearby values would otherwise hash differently.
        return 0;
    }
}
