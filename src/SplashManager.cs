/*
 * Two seconds after start, sends Fade with the argument "Menu" to the object named Fader.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplashManager : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        StartCoroutine(Exit());
	}

    IEnumerator Exit()
    {
        yield return new WaitForSeconds(2.0f);

        GameObject.Find("Fader").SendMessage("Fade", "Menu");
    }
}
