/*
 * Tells the object named Carrier to clamp by SendMessage, then after delay seconds activates
 * nextObj if assigned and deactivates itself as one chain step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionClamp : MonoBehaviour
{    
    // Use this for initialization
    public GameObject nextObj;
    public float delay;

    void Start ()
    {
        GameObject.Find("Carrier").SendMessage("OperateClamps", "clamp");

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
