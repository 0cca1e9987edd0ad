/*
 * Acts as the final objective: as soon as the player rises above this object's y position, it
 * plays its sound once, disables controls, hides the UI manager and shows the game-complete
 * object.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]

public class ObjectiveExit : MonoBehaviour
{
    GameObject gameManagerObj;
    GameManager gameManagerScr;
    AudioSource completedSfx;
    bool triggered;

    // Start is called before the first frame update
    void Start()
    {
        gameManagerObj = GameObject.Find("GameManager");
        gameManagerScr = gameManagerObj.GetComponent<GameManager>();
        completedSfx = GetComponent<AudioSource>();
        gameManagerScr.radarObj.SendMessage("SetObjective", gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (!triggered)
        {
            Vector3 pos = gameManagerScr.playerObj.transform.position;

            // Only height counts; the player's x position and speed play no part.
            if (pos.y > transform.position.y)
            {
                completedSfx.Play();
                triggered = true;
                gameManagerScr.SetControls(false);
                gameManagerScr.uiManagerObj.SetActive(false);
                gameManagerScr.gameCompleteObj.SetActive(true);
            }
        }
    }
}
