/*
 * Chooses which on-screen control groups are visible for the vehicle type named by a string.
 * SetControls first hides all seven groups, then re-enables the set that vehicle uses unless
 * GameData video mode is on. ShowControls toggles the parent container separately.
 */
using UnityEngine;

public class ControlManager : MonoBehaviour
{
    GameObject gameManagerObj;
    GameManager gameManagerScr;

    public GameObject controlsObj;
    public GameObject stdControlObj;
    public GameObject carrierControlObj;
    public GameObject dirControlObj;
    public GameObject gearControlObj;
    public GameObject doorControlObj;
    public GameObject craneControlObj;
    public GameObject magnetControlObj;

    void Awake()
    {
        // GameManager is found by name once and kept for the isLevel check in SetControls.
        gameManagerObj = GameObject.Find("GameManager");
        gameManagerScr = gameManagerObj.GetComponent<GameManager>();
    }

    /// <summary>
    /// Names must match exactly. An unknown name, or video mode, leaves every group hidden. Carrier
    /// differs from CargoCarrier by adding the carrier group and by showing door controls only when
    /// the GameManager says this is not a level.
    /// </summary>
    public void SetControls(string s)
    {
        stdControlObj.SetActive(false);
        carrierControlObj.SetActive(false);
        dirControlObj.SetActive(false);
        gearControlObj.SetActive(false);
        doorControlObj.SetActive(false);
        craneControlObj.SetActive(false);
        magnetControlObj.SetActive(false);

        if (!GameData.gD.video)
        {
            if (s == "Lander")
            {
                stdControlObj.SetActive(true);
            }

            if (s == "Lifter")
            {
                stdControlObj.SetActive(true);
                magnetControlObj.SetActive(true);
            }

            if (s == "Buggy")
            {
                stdControlObj.SetActive(true);
            }

            if (s == "MagBuggy")
            {
                stdControlObj.SetActive(true);
                magnetControlObj.SetActive(true);
                dirControlObj.SetActive(true);
            }

            if (s == "Carrier")
            {
                stdControlObj.SetActive(true);
                carrierControlObj.SetActive(true);
                gearControlObj.SetActive(true);
                if (!gameManagerScr.isLevel)
                {
                    doorControlObj.SetActive(true);
                }
            }

            if (s == "Crane")
            {
                stdControlObj.SetActive(true);
                craneControlObj.SetActive(true);
                magnetControlObj.SetActive(true);
            }

            if (s == "CargoCarrier")
            {
                stdControlObj.SetActive(true);
                gearControlObj.SetActive(true);
                doorControlObj.SetActive(true);
            }

            if (s == "CargoBuggy")
            {
                stdControlObj.SetActive(true);
                doorControlObj.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Shows or hides the whole controls container without changing which groups SetControls
    /// picked.
    /// </summary>
    public void ShowControls(bool v)
    {
        controlsObj.SetActive(v);
    }
}
