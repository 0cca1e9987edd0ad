/*
 * Uses the same completion flow as the stop objective with a looser speed limit: the player must
 * be below speed 1 within triggerDist. Tilt then decides between a wreck and activating nextObj
 * after one second. It registers with the radar and hides its sprite in video mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveLifter : MonoBehaviour
{
    bool disableControls;
    GameObject gameManagerObj;
    GameManager gameManagerScr;
    AudioSource completedSfx;
    bool triggered;
    public GameObject nextObj;
    float triggerDist = 10;
    float nextObjDelay = 1;

    // Start is called before the first frame update
    void Start()
    {
        gameManagerObj = GameObject.Find("GameManager");
        gameManagerScr = gameManagerObj.GetComponent<GameManager>();
        completedSfx = GetComponent<AudioSource>();
        gameManagerScr.radarObj.SendMessage("SetObjective", gameObject);
        if (name == "CarrierObjective")
        {
            triggerDist = 20;
        }

        if (GameData.gD.video)
        {
            GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!triggered)
        {
            // A threshold of 1 rather than 0.1, so a slowly moving vehicle still triggers it.
            if (gameManagerScr.playerSpeed < 1)
            {
                if (Vector2.Distance(gameManagerScr.playerObj.transform.position, transform.position) < triggerDist)
                {
                    completedSfx.Play();
                    triggered = true;
                    if (disableControls)
                    {
                        gameManagerScr.SetControls(false);
                    }

                    if (gameManagerScr.playerRot > 50 && gameManagerScr.playerRot < 310)
                    {
                        gameManagerScr.wrecked = true;
                    }
                    else
                    {
                        if (gameManagerScr.fuel > 0 && !gameManagerScr.wrecked && nextObj)
                        {
                            StartCoroutine(Story());
                        }
                    }
                }
            }

        }
    }

    IEnumerator Story()
    {
        yield return new WaitForSeconds(nextObjDelay);
        nextObj.SetActive(true);
        Destroy(gameObject);
    }
}
