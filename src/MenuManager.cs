/*
 * Runs the main menu: a horizontally sliding panel eased toward destX every frame with a star
 * background trailing it, buttons that set destX or start a level through the scene's Fader, and
 * keys that toggle saved flags. Start unlocks the Ganymede and Io buttons when the first level of
 * each is marked available in GameData.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public float destX;
    public float currentX;
    /// <summary>
    /// SmoothDamp's running velocity, carried from frame to frame by ref.
    /// </summary>
    public float velocity;
    public float smoothTime;
    public GameObject slideObj;
    public GameObject starsObj;
    public GameObject europaDialogObj;
    public GameObject btnGanymede;
    public GameObject btnGanymedeIap;
    public GameObject btnIo;
    public GameObject btnIoIap;

    // Start is called before the first frame update
    void Start()
    {
        currentX = slideObj.transform.position.x;
        if (GameData.gD.ganymedeLevelAvailable[0])
        {
            btnGanymede.GetComponent<Button>().interactable = true;
        }

        if (GameData.gD.ioLevelAvailable[0])
        {
            btnIo.GetComponent<Button>().interactable = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Stars move at a tenth of the slide's x, giving a parallax effect. Example: the slide at
        // -100 puts the stars at -10.
        currentX = Mathf.SmoothDamp(currentX, destX, ref velocity, smoothTime);
        slideObj.transform.position = new Vector3(currentX, slideObj.transform.position.y, slideObj.transform.position.z);
        starsObj.transform.position = new Vector3(currentX / 10, starsObj.transform.position.y, starsObj.transform.position.z);

        if (Input.GetKeyDown("v"))
        {
            // The v and d keys toggle the video and dev flags; each toggle saves GameData and
            // reloads the Menu scene.
            BtnVideo();
        }

        if (Input.GetKeyDown("d"))
        {
            BtnDev();
        }
    }

    /// <summary>
    /// Clears the static checkpoint state before asking the Fader object to fade, passing it the
    /// level name.
    /// </summary>
    public void BtnLvl (string s)
    {
        GameData.checkpointUsed = false;
        GameData.checkpointNo = 0;
        GameObject.Find("Fader").SendMessage("Fade", s);
    }

    public void BtnBack()
    {
        Debug.Log("back");
        destX = 0;
    }

    public void BtnFb()
    {
        Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=www.facebook.com/ExampleGamePage");
    }

    /// <summary>
    /// Toggles the Europa sandbox dialog between shown and hidden.
    /// </summary>
    public void BtnEuropaSandboxDialog()
    {
        if (europaDialogObj.activeInHierarchy)
        {
            europaDialogObj.SetActive(false);
        } else
        {
            europaDialogObj.SetActive(true);
        }
    }

    public void BtnEuropaSandboxDialogIap()
    {
        Debug.Log("buy sandbox btn press");
        BtnEuropaSandboxDialog();
    }

    public void BtnDev()
    {
        Debug.Log("dev");
        if (GameData.gD.dev)
        {
            GameData.gD.dev = false;
        } else
        {
            GameData.gD.dev = true;
        }

        GameData.gD.Save();

        SceneManager.LoadScene("Menu");
    }

    public void BtnVideo()
    {
        if (GameData.gD.video)
        {
            GameData.gD.video = false;
        }
        else
        {
            GameData.gD.video = true;
        }

        GameData.gD.Save();

        SceneManager.LoadScene("Menu");
    }

    public void BtnPlayEuropa()
    {
        Debug.Log("play");

        // The very first play, with noPlays at 0, goes straight into the intro level; later plays
        // slide the panel to its Europa position instead.
        if (GameData.gD.noPlays == 0)
        {
            BtnLvl("LvlEIntro");
        } else
        {
            destX = -266.70303f;
        }
    }

    public void BtnPlayGanyMede()
    {
        Debug.Log("play");
        destX = -533.40607f;
    }

    public void BtnPlayIo()
    {
        Debug.Log("play");
        destX = -800.10913f;
    }

    public void BtnGanymedeIap()
    {
        Debug.Log("buy ganymede btn press");
    }

    public void BtnIoIap()
    {
        Debug.Log("buy io btn press");
    }
}
