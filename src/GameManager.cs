/*
 * Runs a scene's session. Start copies the vehicle list from the LevelSpecific object, counts
 * LoneSurvivor-tagged objects, activates the first vehicle, then reads the moon and level number
 * from the scene name into GameData and saves it. Each physics step it passes the fuel value the
 * active vehicle writes here to the fuel bar. It ends the game when fuel runs out, the vehicle is
 * wrecked or it leaves the play area. Vehicles and UI reach it through public fields and
 * SendMessage, and pause panels freeze time by setting Time.timeScale to 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Copied from LevelSpecific in Start. When false, Start turns controls and the UI on itself
    /// and lowers gravity, and the fuel and wreck ending is skipped.
    /// </summary>
    public bool isLevel;
    /// <summary>
    /// On-screen button states read by the active vehicle each frame. PlayerChange clears all of
    /// them.
    /// </summary>
    public bool lhsBtn;
    public bool rhsBtn;
    public bool lhsDirBtn;
    public bool rhsDirBtn;
    public bool mainBtn;
    public bool gearBtn;
    public bool doorBtn;
    public bool upBtn;
    public bool downBtn;
    public bool magnetBtn;
    public bool controlsActive;

    public GameObject faderObj;
    public GameObject cameraObj;
    public GameObject controlManagerObj;
    public GameObject uiManagerObj;
    public GameObject radarObj;
    public GameObject fuelObj;
    public GameObject checkpointObj;
    public GameObject loneSurvivorTextObj;
    public GameObject gameFailedObj;
    public GameObject gameOptionsObj;
    public GameObject gameCompleteObj;
    public GameObject[] btnInvertObj;
    public GameObject helpCarrierObj;
    public GameObject helpLanderObj;

    /// <summary>
    /// Set by the active Lander once its wreck delay has passed. In level scenes FixedUpdate treats
    /// it like an empty tank.
    /// </summary>
    public bool wrecked;

    public GameObject[] playerObjs;
    public GameObject playerObj;
    /// <summary>
    /// Index into playerObjs of the vehicle now driven. PlayerCycle advances from it.
    /// </summary>
    int playerIndex;
    /// <summary>
    /// Written by the active Lander each physics step: speed is its velocity magnitude, rot its Z
    /// angle in degrees.
    /// </summary>
    public float playerSpeed;
    public float playerRot;
    /// <summary>
    /// Latches after the first ending so EndGame is started only once.
    /// </summary>
    bool gameEnded;

    public int loneSurvivorMax;
    public int loneSurvivorCount;
    public bool loneSurvivorCollected;

    public bool damaged;
    /// <summary>
    /// Mirrors the active Lander's fuel, which runs from 1 when full down to 0.
    /// </summary>
    public float fuel = 1;
    /// <summary>
    /// Zoom and view offset are overwritten by a vehicle's Activate when it becomes the driven one.
    /// </summary>
    public float playerZoom = 40;

    public float viewOffset = 40;

	// Use this for initialization
	void Start () {

        Application.targetFrameRate = 60;
        // Restores normal time in case the scene was loaded while a pause panel had it at 0.
        Time.timeScale = 1;

        LevelSpecific levelSpecificScr = GameObject.Find("LevelSpecific").GetComponent<LevelSpecific>();
        isLevel = levelSpecificScr.isLevel;
        playerObjs = new GameObject[levelSpecificScr.playerObjs.Length];
        for (int i = 0; i < levelSpecificScr.playerObjs.Length; i++)
        {
            playerObjs[i] = levelSpecificScr.playerObjs[i];
        }
        // Seeded with the first vehicle so PlayerChange(0) below has something to deactivate. It
        // then reactivates that same object.
        playerObj = levelSpecificScr.playerObjs[0];
        
        // Total survivors, counted once at start. The label shows count/max, for example 0/5.
        loneSurvivorMax = GameObject.FindGameObjectsWithTag("LoneSurvivor").Length;
        UpdateLoneSurvivorText();

        PlayerChange(0);

        if (!isLevel)
        {
            SetControls(true);
            uiManagerObj.SetActive(true);
            
            // The Vector3 converts to Vector2 here, dropping z.
            Physics2D.gravity = new Vector3(0, -3);
        }

        string levelName = SceneManager.GetActiveScene().name;

        // Scene names starting LvlE, LvlG or LvlI set the moon, and the first six characters pick
        // the level: a scene named LvlE03 sets europaLevel to 3. Numbers outside 01 to 06 leave
        // the stored level unchanged.
        if (levelName.Substring(0, 4) == "LvlE")
        {
            GameData.gD.moon = "europa";
            if (levelName.Substring(0, 6) == "LvlE01") { GameData.gD.europaLevel = 1; }
            if (levelName.Substring(0, 6) == "LvlE02") { GameData.gD.europaLevel = 2; }
            if (levelName.Substring(0, 6) == "LvlE03") { GameData.gD.europaLevel = 3; }
            if (levelName.Substring(0, 6) == "LvlE04") { GameData.gD.europaLevel = 4; }
            if (levelName.Substring(0, 6) == "LvlE05") { GameData.gD.europaLevel = 5; }
            if (levelName.Substring(0, 6) == "LvlE06") { GameData.gD.europaLevel = 6; }
            Debug.Log("GameManager europaLevel = " + GameData.gD.europaLevel);
        }

        if (levelName.Substring(0, 4) == "LvlG")
        {
            GameData.gD.moon = "ganymede";
            if (levelName.Substring(0, 6) == "LvlG01") { GameData.gD.ganymedeLevel = 1; }
            if (levelName.Substring(0, 6) == "LvlG02") { GameData.gD.ganymedeLevel = 2; }
            if (levelName.Substring(0, 6) == "LvlG03") { GameData.gD.ganymedeLevel = 3; }
            if (levelName.Substring(0, 6) == "LvlG04") { GameData.gD.ganymedeLevel = 4; }
            if (levelName.Substring(0, 6) == "LvlG05") { GameData.gD.ganymedeLevel = 5; }
            if (levelName.Substring(0, 6) == "LvlG06") { GameData.gD.ganymedeLevel = 6; }
            Debug.Log("GameManager ganymedeLevel = " + GameData.gD.ganymedeLevel);
        }

        if (levelName.Substring(0, 4) == "LvlI")
        {
            GameData.gD.moon = "io";
            if (levelName.Substring(0, 6) == "LvlI01") { GameData.gD.ioLevel = 1; }
            if (levelName.Substring(0, 6) == "LvlI02") { GameData.gD.ioLevel = 2; }
            if (levelName.Substring(0, 6) == "LvlI03") { GameData.gD.ioLevel = 3; }
            if (levelName.Substring(0, 6) == "LvlI04") { GameData.gD.ioLevel = 4; }
            if (levelName.Substring(0, 6) == "LvlI05") { GameData.gD.ioLevel = 5; }
            if (levelName.Substring(0, 6) == "LvlI06") { GameData.gD.ioLevel = 6; }
            Debug.Log("GameManager ioLevel = " + GameData.gD.ioLevel);
        }

        // Counted on every scene start that has this component, and saved at once.
        GameData.gD.noPlays++;
        GameData.gD.Save();
    }
	
	void FixedUpdate () {

        if (Input.GetKeyDown("c"))
        {
            PlayerCycle();
        }

        if (Input.GetKeyDown("p"))
        {
            BtnPause();
        }

        if (playerObj)
        {

            // The bar is skipped while its object is hidden.
            if (fuelObj.activeInHierarchy)
            {
                fuelObj.SendMessage("UpdateBar", fuel);
            }

            if (!gameEnded && isLevel == true)
            {
                // In level scenes an empty tank or a wreck ends the game. Controls are removed at
                // once, and the failure panel follows after EndGame's 4-second wait.
                if (fuel <= 0 || wrecked == true)
                {
                    gameEnded = true;
                    SetControls(false);
                    StartCoroutine(EndGame());
                }
            }

            if (gameEnded == false)
            {
                // This bounds check runs in every scene. Going outside x from -750 to 750, or
                // above y 750, ends the game; there is no lower limit.
                if (playerObj.transform.position.x<-750
                    || playerObj.transform.position.x>750
                    || playerObj.transform.position.y > 750)
                {
                    gameEnded = true;
                    SetControls(false);
                    StartCoroutine(EndGame());
                }
            }
        }
    }

    public void BtnRestart()
    {
        // A checkpoint number above zero marks the checkpoint as used in GameData before the same
        // scene is faded back in.
        if (GameData.checkpointNo > 0)
        {
            GameData.checkpointUsed = true;
        }

        Time.timeScale = 1;
        Scene currentScene = SceneManager.GetActiveScene();
        faderObj.SendMessage("Fade", currentScene.name);
    }

    public void BtnInvert()
    {
        Debug.Log("BtnInvert");
        if (GameData.gD.invertControls == true)
        {
            GameData.gD.invertControls = false;
        
            // Hidden buttons are skipped here; an InvertBtn reads the saved setting in its own
            // Start.
            for (int i = 0; i < btnInvertObj.Length; i++)
            {
                if (btnInvertObj[i].activeInHierarchy)
                {
                    btnInvertObj[i].SendMessage("Toggle", false);
                }
            }
        }
        else
        {
            GameData.gD.invertControls = true;
        
            for (int i = 0; i < btnInvertObj.Length; i++)
            {
                if (btnInvertObj[i].activeInHierarchy)
                {
                    btnInvertObj[i].SendMessage("Toggle", true);
                }
            }
        }
        // Persists the new setting straight away.
        GameData.gD.Save();
    }

    public void BtnMenu()
    {
        Time.timeScale = 1;
        faderObj.SendMessage("Fade", "Menu");
    }

    public void BtnOptions()
    {
        // The options panel and both help panels toggle the same way: showing one freezes time at
        // 0, hiding it sets 1 again.
        if (gameOptionsObj.activeInHierarchy)
        {
            gameOptionsObj.SetActive(false);
            Time.timeScale = 1;
        }
        else
        {
            gameOptionsObj.SetActive(true);
            Time.timeScale = 0;
        }
    }

    public void BtnPause()
    {
        // Saves a screenshot whose file name includes the current Time.time.
        ScreenCapture.CaptureScreenshot("C:/Users/Player/Documents/Videos/LRM/Screens/screen_" + Time.time.ToString() + ".png");
    }

    public void BtnRemoveAds()
    {
        Debug.Log("remove ads btn press");
    }

    public void BtnHelpCarrier()
    {
        if (helpCarrierObj.activeInHierarchy)
        {
            helpCarrierObj.SetActive(false);
            Time.timeScale = 1;
        }
        else
        {
            helpCarrierObj.SetActive(true);
            Time.timeScale = 0;
        }
    }

    public void BtnHelpLander()
    {
        if (helpLanderObj.activeInHierarchy)
        {
            helpLanderObj.SetActive(false);
            Time.timeScale = 1;
        }
        else
        {
            helpLanderObj.SetActive(true);
            Time.timeScale = 0;
        }
    }

    public void PlayerChange(int v)
    {

        // Tells the camera to smooth its move and moves the active flag from the old vehicle to
        // the new one. The control manager then shows the layout for the new vehicle's name.
        cameraObj.SendMessage("SmoothTrigger");
        playerObj.SendMessage("Activate", false);
        playerObj = playerObjs[v];
        playerObj.SendMessage("Activate", true);
        playerIndex = v;

        controlManagerObj.SendMessage("SetControls", playerObj.name);

        // Clears held buttons so a press made for the previous vehicle does not keep driving the
        // new one.
        lhsBtn = false;
        rhsBtn = false;
        lhsDirBtn = false;
        rhsDirBtn = false;
        mainBtn = false;
        gearBtn = false;
        doorBtn = false;
        upBtn = false;
        downBtn = false;
        magnetBtn = false;
    }

    public void PlayerCycle()
    {
        // Wraps to the first vehicle. With 3 vehicles, index 2 becomes 3, which equals Length, so
        // 0 is chosen.
        int playerTemp = playerIndex + 1;
        if (playerTemp == playerObjs.Length)
        {
            playerTemp = 0;
        }

        PlayerChange(playerTemp);
    }

    public void SetControls(bool v)
    {
        Debug.Log("set controls " + v);
        controlsActive = v;

        // The ControlManager call is skipped if the object lacks that component, but
        // controlsActive is still set.
        if (controlManagerObj.GetComponent<ControlManager>())
        {
            controlManagerObj.GetComponent<ControlManager>().ShowControls(v);
        }
    }

    public void UpdateLoneSurvivorText()
    {
        loneSurvivorTextObj.GetComponent<Text>().text = loneSurvivorCount.ToString() + "/" + loneSurvivorMax.ToString();
    }

    public void SetCheckpoint(int v)
    {
        Debug.Log("set checkpoint " + v);
        // Stored in a static GameData field, which keeps its value when BtnRestart reloads the
        // scene.
        GameData.checkpointNo = v;
        checkpointObj.SetActive(true);
        StartCoroutine(HideCheckpoint());
    }

    IEnumerator HideCheckpoint()
    {
        // Uses scaled time, so the notice stays up longer while a panel has time frozen.
        yield return new WaitForSeconds(2);
        checkpointObj.SetActive(false);
    }

    IEnumerator EndGame()
    {
        // Waits 4 seconds, then hides the gameplay UI and controls and shows the failure panel.
        yield return new WaitForSeconds(4);
        uiManagerObj.SetActive(false);
        controlManagerObj.SetActive(false);
        gameFailedObj.SetActive(true);
    }
}
