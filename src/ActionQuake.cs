/*
 * Finds the GameManager component and sends Quake with 1 to its camera object, then activates
 * nextObj after delay seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionQuake : MonoBehaviour
{
    private GameObject gameManagerObj;
    private GameManager gameManagerScr;

    // Use this for initialization
    public GameObject nextObj;
    public float delay;

    void Start ()
    {
        gameManagerObj = GameObject.Find("GameManager");
        gameManagerScr = gameManagerObj.GetComponent<GameManager>();

        gameManagerScr.cameraObj.SendMessage("Quake", 1);

        StartCoroutine(Next());
    }

    IEnumerator Next()
    {
        // Unlike the other timed steps, this object stays active after the wait and is not
        // switched off.
        yield return new WaitForSeconds(delay);
        if (nextObj)
            nextObj.SetActive(true);
    }
}
