/*
 * Shows nothing past its first second: the object deactivates itself one second after Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    private void Awake()
    {
        StartCoroutine(Sequence());
    }

    IEnumerator Sequence()
    {
        yield return new WaitForSeconds(1);

        gameObject.SetActive(false);
    }
}
