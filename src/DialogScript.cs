/*
 * Shows the dialog lines one by one beside an avatar; each Next call advances a line, and after
 * the last one the box moves offscreen, disables its collider, then hands over to dialogNextObj.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogScript : MonoBehaviour
{
    public GameObject avatarObj;
    public bool avatarLeft;
    public Sprite avatarImg;

    public GameObject soundObj;
    public bool playSound;

    public GameObject textObj;
    public string[] dialog;

    public GameObject dialogNextObj;

    private BoxCollider2D col;
    private int dialogNo;
    private Text text;

    // Use this for initialization
    void Start ()
    {
        col = GetComponent<BoxCollider2D>();        
        text = textObj.GetComponent<Text>();
        // dialog must hold at least one line, or this index fails.
        text.text = dialog[0];

        if(!avatarLeft)
        {
            // Moves the avatar to the right side; otherwise it keeps its placed position.
            avatarObj.transform.localPosition = new Vector3(450,0,0);
        }
        avatarObj.GetComponent<Image>().sprite = avatarImg;

        if (playSound)
        {
            soundObj.SetActive(true);
        }
    }

    public void Next()
    {
        dialogNo++;
        // With three lines, the third Next call makes dialogNo 3 and ends the dialog.
        if(dialogNo >= dialog.Length)
        {
            StartCoroutine(Story());
            col.enabled = false;
        }
        else
        {
            text.text = dialog[dialogNo];
        }        
    }

    IEnumerator Story()
    {
        yield return new WaitForSeconds(0.25f);
        // Moving the box far below the view hides it while the coroutine keeps running, since
        // deactivating the object would stop it.
        transform.position = new Vector3(0, -1000, 0);
        yield return new WaitForSeconds(1f);

        if (dialogNextObj)
        {
            dialogNextObj.SetActive(true);
        }

        gameObject.SetActive(false);
    }

}
