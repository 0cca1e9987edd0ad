/*
 * Shows textData either all at once or one character at a time with a sound per character, and
 * fades the text out after Fade is called.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class Narrative : MonoBehaviour
{
    public bool playSound;

    public string textData;
    public float textSpeed;
    public float textStartDelay;

    private AudioSource screadSfx;
    private Text text;

    private float textTime;
    private float textComma = 0.5f;
    private int textCount;

    public float fadeSpeed;
    private bool state = false;
    private float alpha = 1f;

    // Use this for initialization
    void Start ()
    {
        screadSfx = GetComponent<AudioSource>();
        text = GetComponent<Text>();
        // The first character appears once textStartDelay seconds have passed.
        textTime = Time.time + textStartDelay;

        if (playSound)
        {
            text.text = string.Empty;
        }
        else
        {
            text.text = textData;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (playSound)
        {
            if (textCount < textData.Length)
            {
                if (Time.time > textTime)
                {
                    screadSfx.Play();
                    text.text += textData[textCount];
                    // A comma adds textComma, half a second, on top of textSpeed before the next
                    // character.
                    if (textData[textCount].ToString() == ",")
                    {
                        textTime += textComma;
                    }
                    textCount++;
                    // textTime advances from its own previous value, not from the current time, so
                    // after a slow frame one character is added per frame until it catches up.
                    textTime += textSpeed;
                }
            }
        }

        // Once Fade sets state, alpha drops each frame and the object deactivates when alpha goes
        // below zero.
        if(state)
        {
            alpha -= fadeSpeed * Time.deltaTime;
            if(alpha < 0)
            {
                gameObject.SetActive(false);
            }
        }
        text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
	}

    public void Fade()
    {
        state = true;
    }
}
