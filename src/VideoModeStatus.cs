/*
 * Shows the video text object at start when the game data has video mode on.
 */
using UnityEngine;

public class VideoModeStatus : MonoBehaviour
{
    public GameObject videoText;

    // Use this for initialization
    void Start()
    {
        if (GameData.gD.video)
        {
            videoText.SetActive(true);
        }
    }
}
