/*
 * Acts as a silent collectible that is not registered with the radar. Coming within triggerDist
 * once adds one to the lone-survivor count, refreshes its text and flags the set as collected when
 * the count reaches the maximum. It then optionally disables controls and activates nextObj after
 * one second before destroying itself, with no tilt or fuel checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveHidden : MonoBehaviour
{
    GameObject gameManagerObj;
    GameManager gameManagerScr;
    bool triggered;
    public GameObject nextObj;
    public bool disableControls = true;
    float triggerDist = 10;
    float nextObjDelay = 1;

    // Start is called before the first frame update
    void Start()
    {
        gameManagerObj = GameObject.Find("GameManager");
        gameManagerScr = gameManagerObj.GetComponent<GameManager>();
        if (name == "CarrierObjective")
        {
            triggerDist = 20;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!triggered && Vector2.Distance(gameManagerScr.playerObj.transform.position, transform.position) < triggerDist)
        {
            triggered = true;
            gameManagerScr.loneSurvivorCount++;
            gameManagerScr.UpdateLoneSurvivorText();
            // Using >= keeps the flag set even if the count overshoots. Example: with a maximum of
            // 3 the flag is set on the third pickup.
            if (gameManagerScr.loneSurvivorCount >= gameManagerScr.loneSurvivorMax)
            {
                gameManagerScr.loneSurvivorCollected = true;
            }
            if (disableControls)
            {
                gameManagerScr.SetControls(false);
            }
            StartCoroutine(Story());
        }
    }

    IEnumerator Story()
    {
        yield return new WaitForSeconds(nextObjDelay);
        nextObj.SetActive(true);
        Destroy(gameObject);
    }
}
