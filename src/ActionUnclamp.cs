/*
 * Sends OperateClamps with "unclamp" to the object named Carrier, then after delay seconds
 * activates nextObj, when assigned, and deactivates itself, handing on to the next step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ActionUnclamp : MonoBehaviour
{
    
    public GameObject nextObj;
    public float delay;

    void Start()
    {
        GameObject.Find("Carrier").SendMessage("OperateClamps", "unclamp");
        StartCoroutine(Next());
    }


    IEnumerator Next () {
        yield return new WaitForSeconds(delay);

        if (nextObj) {
            nextObj.SetActive(true);
        }
        gameObject.SetActive(false);
    }
}
