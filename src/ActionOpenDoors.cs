/*
 * Sends OperateDoor with true to the object named by vehicle, waits delay seconds, then enables
 * nextObj if set and disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionOpenDoors : MonoBehaviour
{
    /// <summary>
    /// Defaults to Carrier; Find must locate an object with this exact name or Start fails.
    /// </summary>
    public string vehicle = "Carrier";

    // Use this for initialization
    public GameObject nextObj;
    public float delay;

    void Start ()
    {
        GameObject.Find(vehicle).SendMessage("OperateDoor", true);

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
