/*
 * Turns presses on on-screen UI objects into held-state flags on the GameManager. The pointer
 * handlers pick the flag by this object's own name, setting it true on down and false on up, so
 * the flag stays true from press to release. An object whose name matches none of the listed names
 * changes nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GameBtn : MonoBehaviour , IPointerDownHandler, IPointerUpHandler
{

    private GameManager gameManagerScript;


    void Start()
    {
        // Needs an active object named GameManager that carries the GameManager component; the
        // lookup happens once, in Start.
        gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();

        if (Application.platform !=  RuntimePlatform.Android)
        {
        }
    }

    /// <summary>
    /// Names are compared exactly, so renaming a button object in the scene quietly disconnects it
    /// from its flag.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (name == "LhsBtn")
        {
            gameManagerScript.lhsBtn = true;
        }

        if (name == "RhsBtn")
        {
            gameManagerScript.rhsBtn = true;
        }

        if (name == "LhsDirBtn")
        {
            gameManagerScript.lhsDirBtn = true;
        }

        if (name == "RhsDirBtn")
        {
            gameManagerScript.rhsDirBtn = true;
        }

        if (name == "MainBtn")
        {
            gameManagerScript.mainBtn = true;
        }

        if (name == "GearBtn")
        {
            gameManagerScript.gearBtn = true;
        }

        if (name == "DoorBtn")
        {
            gameManagerScript.doorBtn = true;
        }

        if (name == "UpBtn")
        {
            gameManagerScript.upBtn = true;
        }

        if (name == "DownBtn")
        {
            gameManagerScript.downBtn = true;
        }

        if (name == "MagnetBtn")
        {
            gameManagerScript.magnetBtn = true;
        }
    }

    /// <summary>
    /// The event system sends pointer-up to the object that received the matching pointer-down, so
    /// each flag is cleared by the same button that set it.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (name == "LhsBtn")
        {
            gameManagerScript.lhsBtn = false;
        }

        if (name == "RhsBtn")
        {
            gameManagerScript.rhsBtn = false;
        }

        if (name == "LhsDirBtn")
        {
            gameManagerScript.lhsDirBtn = false;
        }

        if (name == "RhsDirBtn")
        {
            gameManagerScript.rhsDirBtn = false;
        }

        if (name == "MainBtn")
        {
            gameManagerScript.mainBtn = false;
        }

        if (name == "GearBtn")
        {
            gameManagerScript.gearBtn = false;
        }

        if (name == "DoorBtn")
        {
            gameManagerScript.doorBtn = false;
        }

        if (name == "UpBtn")
        {
            gameManagerScript.upBtn = false;
        }

        if (name == "DownBtn")
        {
            gameManagerScript.downBtn = false;
        }

        if (name == "MagnetBtn")
        {
            gameManagerScript.magnetBtn = false;
        }
    }
}
