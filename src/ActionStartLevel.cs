/*
 * Sets 2D gravity to (0, -3) at start, then after delay seconds switches on nextObj, if one is
 * assigned, and deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ActionStartLevel : MonoBehaviour
{
    
    public GameObject nextObj;
    public float delay;


    void Start()
    {
        
        Physics2D.gravity =  new Vector3(0, -3);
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
