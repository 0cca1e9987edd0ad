/*
 * Passes playerIndex to the GameManager's PlayerChange method through SendMessage, then after
 * delay seconds activates nextObj if assigned and deactivates itself so the chain advances.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionPlayerChange : MonoBehaviour
{    
    // Use this for initialization
    public GameObject nextObj;
    public int playerIndex;
    public float delay;

    void Start ()
    {
        GameObject.Find("GameManager").SendMessage("PlayerChange", playerIndex);

        StartCoroutine(Next());
    }

    IEnumerator Next()
    {
        yield return new WaitForSeconds(delay);
        if (nextObj)
            nextObj.SetActive(true);

        gameObject.SetActive(false);
    }
}
