/*
 * Reports checkpointNo to the GameManager's SetCheckpoint method, then after delay seconds enables
 * nextObj if present and disables itself as one timed step in a chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionSetCheckpoint : MonoBehaviour
{    
    // Use this for initialization
    public GameObject nextObj;
    public int checkpointNo;
    public float delay;

    void Start ()
    {
        GameObject.Find("GameManager").SendMessage("SetCheckpoint", checkpointNo);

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
