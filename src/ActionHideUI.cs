/*
 * Hides the assigned uiObj at start, then after delay seconds activates nextObj if present and
 * switches this step object off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionHideUI : MonoBehaviour
{
    public GameObject uiObj;

    // Use this for initialization
    public GameObject nextObj;
    public float delay;

    void Start ()
    {
        // uiObj must be assigned, or Start throws before the chain can continue.
        uiObj.SetActive(false);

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
