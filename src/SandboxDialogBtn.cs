/*
 * Totals the stars earned across Europa levels and shows the count out of 18 in the linked text.
 * Hides this object once exactly 18 are earned.
 */
using UnityEngine;

public class SandboxDialogBtn : MonoBehaviour
{
    public GameObject starTextObj;

    private int starQty;

    // Use this for initialization
    void Start ()
    {
        for (int i = 0; i < GameData.gD.europaLevelStars.Length; i++)
        {
            starQty += GameData.gD.europaLevelStars[i];
        }

        starTextObj.GetComponent<UnityEngine.UI.Text>().text = starQty.ToString() + "/18";

        if (starQty == 18)
        {
            gameObject.SetActive(false);
        }
    }
}
