using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns off 2D gravity, reveals the first two story objects at 6 and 10 seconds, fades both six
/// seconds later, then enables the third after two more seconds.
/// </summary>
public class StoryLvl000 : MonoBehaviour
{
    public GameObject[] storyObj;

    // Use this for initialization
    void Start ()
    {
        Physics2D.gravity = new Vector3(0f, 0f);

        StartCoroutine(Story());
    }

    IEnumerator Story()
    {
        for(int i = 0; i < 2; i++)
        {
            yield return new WaitForSeconds(i == 0 ? 6f : 4f);
            storyObj[i].SetActive(true);
        }

        yield return new WaitForSeconds(6f);

        // storyObj needs at least three entries, the first two able to receive Fade.
        storyObj[0].SendMessage("Fade");
        storyObj[1].SendMessage("Fade");

        yield return new WaitForSeconds(2f);

        storyObj[2].SetActive(true);
    }
}
