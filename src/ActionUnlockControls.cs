/*
 * Sends SetControls with true to the object named GameManager, then after delay seconds activates
 * nextObj, when assigned, and deactivates itself, handing on to the next step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ActionUnlockControls : MonoBehaviour
{
    
    public GameObject nextObj;
    public float delay;

    void Start()
    {
        GameObject.Find("GameManager").SendMessage("SetControls", true);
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
