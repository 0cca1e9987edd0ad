/*
 * Adds up the stars earned on each Europa level into starQty when the scene starts.
 */
using UnityEngine;

public class SandboxBtn : MonoBehaviour
{
    private int starQty;

    // Use this for initialization
    void Start ()
    {
        for (int i = 0; i < GameData.gD.europaLevelStars.Length; i++)
        {
            starQty += GameData.gD.europaLevelStars[i];
        }
    }
}
