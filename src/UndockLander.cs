/*
 * One second after start, tells the carrier to open its doors, activates nextObj if one is set,
 * then deactivates this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UndockLander : MonoBehaviour
{
    public GameObject gameManagerObj;
    public GameObject carrierObj;
    public GameObject nextObj;

	// Use this for initialization
	void Start () {
        StartCoroutine(Undock());
	}

    IEnumerator Undock()
    {
        yield return new WaitForSeconds(1.0f);

        carrierObj.SendMessage("OperateDoor", true);

        if (nextObj)
        {
            nextObj.SetActive(true);
        }

        gameObject.SetActive(false);
    }
}
