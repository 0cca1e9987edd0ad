/*
 * Keeps the player's settings and per-moon level progress in one instance that persists across
 * scene loads, backed by a JSON file on disk. The first instance to wake claims the static gD,
 * loads the file or writes defaults, and starts a coroutine that posts a form once. Any later
 * instance destroys itself. Save and Load copy field by field between this component and
 * GameDataClass, and the static checkpoint fields carry checkpoint state between scenes.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

/// <summary>
/// Serializable mirror of the saved fields. JsonUtility uses field names as JSON keys, so renaming
/// a field leaves that value at its default when an existing file is read.
/// </summary>
[System.Serializable]
class GameDataClass
{
    public bool dev;

    public bool video;
    public bool sound;
    public bool music;

    public int noPlays;

    public string moon;
    public bool invertControls;


    public int europaLevel;
    public bool[] europaLevelComplete;
    public bool[] europaLevelAvailable;
    public int[] europaLevelStars;

    public int ganymedeLevel;
    public bool[] ganymedeLevelComplete;
    public bool[] ganymedeLevelAvailable;
    public int[] ganymedeLevelStars;

    public int ioLevel;
    public bool[] ioLevelComplete;
    public bool[] ioLevelAvailable;
    public int[] ioLevelStars;
}


public class GameData : MonoBehaviour
{

    public int startCheckPoint;

    /// <summary>
    /// Set by the first instance's Awake; other scripts reach the saved data through this static.
    /// </summary>
    public static GameData gD;

    bool testAds = false;

    /// <summary>
    /// Static, so checkpoint state persists across scenes without touching the saved file.
    /// </summary>
    public static bool checkpointUsed;

    public static int checkpointNo;

    public bool dev;

    public bool video;
    public bool sound;
    public bool music;

    public int noPlays;
    public string moon;

    public bool invertControls;

    public int europaLevel;
    public bool[] europaLevelComplete;
    public bool[] europaLevelAvailable;
    public int[] europaLevelStars;

    public int ganymedeLevel;
    public bool[] ganymedeLevelComplete;
    public bool[] ganymedeLevelAvailable;
    public int[] ganymedeLevelStars;

    public int ioLevel;
    public bool[] ioLevelComplete;
    public bool[] ioLevelAvailable;
    public int[] ioLevelStars;

    void Awake()
    {
        if (gD == null)
        {
            // Only the first instance seeds checkpointNo; a duplicate arriving with a later scene
            // leaves the running value alone.
            checkpointNo = startCheckPoint;

            DontDestroyOnLoad(gameObject);
            gD = this;
            Load();

            StartCoroutine(RA());
        }
        else
        {
            UnityEngine.Debug.Log("KILLING GAMEDATA");
            // Destroying the whole object also removes any other components placed on it in that
            // scene.
            Destroy(gameObject);
        }
    }

    void OnDisable()
    {
        UnityEngine.Debug.Log("DISABLED GAMEDATA");
    }

    public void Save()
    {
        UnityEngine.Debug.Log("SAVE GAMEDATA");

        GameDataClass data = new GameDataClass();

        data.dev = dev;

        data.video = video;
        data.sound = sound;
        data.music = music;

        data.noPlays = noPlays;
        data.moon = moon;
        data.invertControls = invertControls;

        data.europaLevel = europaLevel;
        // The arrays are passed by reference, not copied, and are serialized in the ToJson call
        // below.
        data.europaLevelComplete = europaLevelComplete;
        data.europaLevelAvailable = europaLevelAvailable;
        data.europaLevelStars = europaLevelStars;

        data.ganymedeLevel = ganymedeLevel;
        data.ganymedeLevelComplete = ganymedeLevelComplete;
        data.ganymedeLevelAvailable = ganymedeLevelAvailable;
        data.ganymedeLevelStars = ganymedeLevelStars;

        data.ioLevel = ioLevel;
        data.ioLevelComplete = ioLevelComplete;
        data.ioLevelAvailable = ioLevelAvailable;
        data.ioLevelStars = ioLevelStars;

        // The whole file is rewritten on each Save, in the app's persistent data folder.
        File.WriteAllText(Application.persistentDataPath + "/gameData.json", JsonUtility.ToJson(data));
    }

    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/gameData.json"))
        {
            UnityEngine.Debug.Log("Loading GameData from disk");

            // Array lengths come from the file, so a saved file with a different level count
            // replaces the six-slot defaults.
            GameDataClass data = JsonUtility.FromJson<GameDataClass>(File.ReadAllText(Application.persistentDataPath + "/gameData.json"));

            dev = data.dev;

            video = data.video;
            sound = data.sound;
            music = data.music;

            noPlays = data.noPlays;
            moon = data.moon;
            invertControls = data.invertControls;

            europaLevel = data.europaLevel;
            europaLevelComplete = data.europaLevelComplete;
            europaLevelAvailable = data.europaLevelAvailable;
            europaLevelStars = data.europaLevelStars;

            ganymedeLevel = data.ganymedeLevel;
            ganymedeLevelComplete = data.ganymedeLevelComplete;
            ganymedeLevelAvailable = data.ganymedeLevelAvailable;
            ganymedeLevelStars = data.ganymedeLevelStars;

            ioLevel = data.ioLevel;
            ioLevelComplete = data.ioLevelComplete;
            ioLevelAvailable = data.ioLevelAvailable;
            ioLevelStars = data.ioLevelStars;
        }
        else
        {
            // First run: sound and music are on, the moon is europa, and each moon gets six levels
            // with nothing complete and zero stars.
            dev = false;

            video = false;
            sound = true;
            music = true;

            noPlays = 0;
            moon = "europa";
            invertControls = false;

            europaLevel = 0;
            europaLevelComplete = new bool[6];
            europaLevelAvailable = new bool[6];
            europaLevelStars = new int[6];
            for (int l = 0; l < 6; l++)
            {
                europaLevelComplete[l] = false;
                europaLevelAvailable[l] = false;
                europaLevelStars[l] = 0;
            }

            ganymedeLevel = 0;
            ganymedeLevelComplete = new bool[6];
            ganymedeLevelAvailable = new bool[6];
            ganymedeLevelStars = new int[6];
            for (int l = 0; l < 6; l++)
            {
                ganymedeLevelComplete[l] = false;
                ganymedeLevelAvailable[l] = false;
                ganymedeLevelStars[l] = 0;
            }
            // Ganymede and Io open with their first level available; Europa's availability entries
            // all stay false here.
            ganymedeLevelAvailable[0] = true;

            ioLevel = 0;
            ioLevelComplete = new bool[6];
            ioLevelAvailable = new bool[6];
            ioLevelStars = new int[6];
            for (int l = 0; l < 6; l++)
            {
                ioLevelComplete[l] = false;
                ioLevelAvailable[l] = false;
                ioLevelStars[l] = 0;
            }
            ioLevelAvailable[0] = true;

            UnityEngine.Debug.Log("Creating GameData presets...");

            // Writing the defaults at once means later runs take the file branch above.
            Save();
        }
    }

    /// <summary>
    /// Posts a form naming the function, game and OS, plus this device's unique identifier, and
    /// logs the response body only when neither a network nor an HTTP error occurred.
    /// </summary>
    public IEnumerator RA()
    {
        UnityEngine.Debug.Log("RA");

        WWWForm form = new WWWForm();
        form.AddField("function", "Analytics");
        form.AddField("game", "LRMP");
        form.AddField("os", "ANDROID");
        form.AddField("deviceId", SystemInfo.deviceUniqueIdentifier);

        UnityWebRequest request = UnityWebRequest.Post("https://analytics.example/RA", form);
        // Yielding the send operation suspends the coroutine until the request finishes, without
        // blocking the frame.
        yield return request.SendWebRequest();

        if (!request.isNetworkError && !request.isHttpError)
        {
            UnityEngine.Debug.Log(request.downloadHandler.text);
        }
    }
}
