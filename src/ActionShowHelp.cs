/*
 * Calls the GameManager method whose name is in helpName, without an argument, then after delay
 * seconds activates nextObj if set and deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionShowHelp : MonoBehaviour
{    
    // Use this for initialization
    public GameObject nextObj;
    public float delay;
    public string helpName;
    void Start ()
    {
        GameObject.Find("GameManager").SendMessage(helpName);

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
