/*
 * Drives the menu scenes through their buttons and key presses and checks save data, scene
 * changes, dialog state and page slide positions. Scenes come up with Load and time moves with
 * Engine. Results are read from Scene, SaveFile, the static GameData.gD instance and captured log
 * text. GameData values set in a fact carry over into the next Load in that fact.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class MenuTests : World
{
    /// <summary>
    /// Looks the manager up by name on each access, so after a Load it returns the newly loaded
    /// menu's manager.
    /// </summary>
    static MenuManager Menu
    {
        get { return GameObject.Find("Menu").GetComponent<MenuManager>(); }
    }

    [Fact]
    public void FaderFadesInAtStartAndFadeNoneLoadsNothing()
    {
        Fader fader = Add<Fader>("Fader");
        SpriteRenderer sprite = fader.gameObject.AddComponent<SpriteRenderer>();
        fader.mainMixer = new AudioMixer();
        // After one second the fader is half clear, and the mixer's Master level is alpha × -25,
        // so about -12.5 at alpha 0.5.
        Engine.Run(1);
        fader.mainMixer.GetFloat("Master", out float master);
        Assert.InRange(sprite.color.a, 0.48f, 0.52f);
        Assert.Equal(sprite.color.a * -25, master, 3);
        // "none" fades fully dark over three seconds but loads no scene, so Scene stays empty.
        fader.SendMessage("Fade", "none");
        Engine.Run(3);
        Assert.Equal(1, sprite.color.a);
        Assert.Equal("", Scene);
    }

    [Fact]
    public void SaveDataIsMadeOnceLoadedLaterAndLivesOnAcrossScenes()
    {
        // The first Splash load writes a save with europa as the moon and the starting flags;
        // europa's six levels start locked.
        Load("Splash");
        GameData first = GameData.gD;
        Assert.Contains("\"moon\":\"europa\"", SaveFile);
        Assert.True(first.sound && first.music && first.ganymedeLevelAvailable[0] && first.ioLevelAvailable[0]);
        Assert.Equal(6, first.europaLevelStars.Length);
        Assert.False(first.europaLevelAvailable[0]);
        first.noPlays = 7;
        first.Save();
        // Loading Menu logs KILLING GAMEDATA, and the first instance stays both as gD and as the
        // component on the GameData object.
        Assert.Contains("KILLING GAMEDATA", Logged(() => Load("Menu")));
        Assert.Same(first, GameData.gD);
        Assert.Same(first, GameObject.Find("GameData").GetComponent<GameData>());
        // Clearing gD and resetting the engine makes the next Splash load read noPlays back from
        // the save file, giving 7.
        GameData.gD = null;
        Engine.Reset();
        Load("Splash");
        Assert.Equal(7, GameData.gD.noPlays);
    }

    [Fact]
    public void PlayEuropaStartsTheIntroFirstThenThePagesSlide()
    {
        Load("Menu");
        Assert.True(Menu.btnGanymede.GetComponent<Button>().interactable && Menu.btnIo.GetComponent<Button>().interactable);
        // With no earlier plays, the Europa button fades to the intro scene; once noPlays is 1 it
        // slides the pages instead.
        Menu.BtnPlayEuropa();
        Engine.Run(2.1f);
        Assert.Equal("LvlEIntro", Scene);

        GameData.gD.noPlays = 1;
        GameData.gD.ioLevelAvailable[0] = false;
        Load("Menu");
        Assert.False(Menu.btnIo.GetComponent<Button>().interactable);
        Menu.BtnPlayEuropa();
        Engine.Run(3);
        // Each page sits about 266.7 further left, and the stars move a tenth as far. Ganymede and
        // Io are two and three widths over, and Back returns to 0.
        Assert.Equal(-266.70303f, Menu.slideObj.transform.position.x, 1);
        Assert.Equal(-26.670303f, Menu.starsObj.transform.position.x, 1);
        Menu.BtnPlayGanyMede();
        Engine.Run(3);
        Assert.Equal(-533.40607f, Menu.slideObj.transform.position.x, 1);
        Menu.BtnPlayIo();
        Engine.Run(3);
        Assert.Equal(-800.10913f, Menu.slideObj.transform.position.x, 1);
        Menu.BtnBack();
        Engine.Run(3);
        Assert.Equal(0, Menu.slideObj.transform.position.x, 1);
    }

    [Fact]
    public void LevelButtonResetsTheCheckpointAndFadesToTheLevel()
    {
        Load("Menu");
        GameData.checkpointNo = 2;
        GameData.checkpointUsed = true;
        // The checkpoint is cleared at the press, before the two-second fade reaches the level.
        Menu.BtnLvl("LvlE030");
        Assert.Equal(0, GameData.checkpointNo);
        Assert.False(GameData.checkpointUsed);
        Engine.Run(2.1f);
        Assert.Equal("LvlE030", Scene);
    }

    [Fact]
    public void DevModeTogglesSavesAndReloadsTheMenu()
    {
        Load("Menu");
        // DevHide removes its object while dev mode is off, and keeps it once the "d" key has
        // turned dev mode on and saved it.
        Add<DevHide>("DevOnly");
        Engine.Frame();
        Assert.Null(GameObject.Find("DevOnly"));
        Engine.Frame("d");
        Engine.Frame();
        Assert.True(GameData.gD.dev);
        Assert.Contains("\"dev\":true", SaveFile);
        Assert.NotNull(GameObject.Find("DevText"));
        Add<DevHide>("DevOnly");
        Engine.Frame();
        Assert.NotNull(GameObject.Find("DevOnly"));
        Menu.BtnDev();
        Engine.Run(0.05f);
        Assert.False(GameData.gD.dev);
        Assert.Null(GameObject.Find("DevText"));
    }

    [Fact]
    public void VideoModeHidesControlsAndObjectives()
    {
        Load("Menu");
        // The "v" key turns video mode on and saves it; a level then starts with the standard
        // controls and the objective sprite hidden.
        Engine.Frame("v");
        Engine.Frame();
        Assert.True(GameData.gD.video);
        Assert.Contains("\"video\":true", SaveFile);
        Assert.NotNull(GameObject.Find("VideoText"));
        GameManager gm = Level();
        ControlManager controls = gm.controlManagerObj.GetComponent<ControlManager>();
        Assert.False(controls.stdControlObj.activeSelf);
        Assert.False(GameObject.Find("Objective").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void SandboxDialogTogglesAndItsButtonCountsEuropaStars()
    {
        Load("Splash");
        GameData.gD.europaLevelStars = new[] { 3, 3, 3, 3, 3, 2 };
        Load("Menu");
        // Five levels at 3 stars and one at 2 give 17 of 18; with all 18, the dialog button is
        // gone after reload.
        Assert.Equal("17/18", GameObject.Find("SandboxStars").GetComponent<Text>().text);
        Menu.BtnEuropaSandboxDialog();
        Assert.True(Menu.europaDialogObj.activeSelf);
        Menu.BtnEuropaSandboxDialogIap();
        Assert.False(Menu.europaDialogObj.activeSelf);
        GameData.gD.europaLevelStars[5] = 3;
        Load("Menu");
        Assert.Null(GameObject.Find("SandboxDialogBtn"));
    }

    [Fact]
    public void ShareOpensTheAddressAndShopButtonsOnlyLog()
    {
        Load("Menu");
        // None of these buttons starts a fade; they only log, and the scene is still Menu two
        // seconds later.
        string log = Logged(() =>
        {
            Menu.BtnFb();
            Menu.BtnGanymedeIap();
            Menu.BtnIoIap();
            Menu.BtnEuropaSandboxDialogIap();
        });
        Assert.Contains("facebook.com/sharer", log);
        Assert.Contains("buy ganymede btn press", log);
        Assert.Contains("buy io btn press", log);
        Assert.Contains("buy sandbox btn press", log);
        Engine.Run(2.1f);
        Assert.Equal("Menu", Scene);
    }
}
