/*
 * Fades its sprite out when Fade is called: a coroutine lowers alpha by 0.1 every 0.1 seconds,
 * about a second from opaque, then deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shroud : MonoBehaviour
{
    private bool state;
    private float speed = 0.1f;
    private float alpha = 1.0f;

    private SpriteRenderer sprite;

	// Use this for initialization
	void Start () {
        sprite = GetComponent<SpriteRenderer>();
	}

    public void Fade()
    {
        StartCoroutine(Next());
    }

    IEnumerator Next()
    {
        // state is never reset, so Fade has no effect after a finished fade. Two overlapping calls
        // run two coroutines, each subtracting from the shared alpha.
        while (!state)
        {
            alpha -= speed;
            if (alpha < 0.0f)
            {
                state = true;
                gameObject.SetActive(false);
            }
            
            sprite.color = new Color(1.0f, 1.0f, 1.0f, alpha);

            yield return new WaitForSeconds(speed);
        }
    }
}
