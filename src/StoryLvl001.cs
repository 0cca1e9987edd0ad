using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On a fresh start, checkpoint 0, it zeroes 2D gravity and fades the first two story objects after
/// four seconds, then enables the third two seconds later.
/// </summary>
public class StoryLvl001 : MonoBehaviour
{
    public GameObject[] storyObj;
    // Use this for initialization
    void Start ()
    {
		if(GameData.checkpointNo == 0)
        {
            Physics2D.gravity = new Vector3(0f, 0f);
        }

        if (GameData.checkpointNo == 0)
        {
            StartCoroutine(Story());
        }
        else
        {
            // Resuming from a later checkpoint skips the sequence and leaves gravity unchanged:
            // the first two objects are hidden and the third is shown at once.
            storyObj[0].SetActive(false);
            storyObj[1].SetActive(false);
            storyObj[2].SetActive(true);
        }
    }

    IEnumerator Story()
    {
        yield return new WaitForSeconds(4f);
        storyObj[0].SendMessage("Fade");
        storyObj[1].SendMessage("Fade");

        yield return new WaitForSeconds(2f);

        storyObj[2].SetActive(true);
    }
}
