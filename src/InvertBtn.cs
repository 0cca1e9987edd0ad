/*
 * Shows the invert-controls setting through the Image's alpha, keeping its RGB: fully opaque when
 * the setting is on, 0.2 when it is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvertBtn : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        if (GameData.gD.invertControls == true)
        {
            Color colour = GetComponent<Image>().color;
            GetComponent<Image>().color = new Color(colour.r, colour.g, colour.b, 1);
        }
        else
        {
            Color colour = GetComponent<Image>().color;
            GetComponent<Image>().color = new Color(colour.r, colour.g, colour.b, 0.2f);
        }
    }

    /// <summary>
    /// Called through SendMessage from GameManager.BtnInvert with the new setting, after Start has
    /// set the initial look.
    /// </summary>
    void Toggle(bool v)
    {
        if (v == true)
        {
            Color colour = GetComponent<Image>().color;
            GetComponent<Image>().color = new Color(colour.r, colour.g, colour.b, 1);
        }
        else
        {
            Color colour = GetComponent<Image>().color;
            GetComponent<Image>().color = new Color(colour.r, colour.g, colour.b, 0.2f);
        }
    }
}
