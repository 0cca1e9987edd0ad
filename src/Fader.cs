/*
 * Fades a white overlay sprite and the mixer's "Master" parameter together. After the scene
 * starts, alpha falls from 1 to 0 at speed per second. Fade(s) reverses this and loads scene s
 * once alpha reaches 1, unless s is "none".
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class Fader : MonoBehaviour
{
    public AudioMixer mainMixer;

    public string nextScene;

    private float alpha = 1.0f;
    public float speed = 0.5f;
    private bool state;

    SpriteRenderer sprite;

    // Start is called before the first frame update
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        sprite.color = new Color(1.0f, 1.0f, 1.0f, alpha);
    }

    // Update is called once per frame
    void Update()
    {
        if (state == false)
        {
            alpha = alpha - speed * Time.deltaTime;
            if (alpha < 0.0f)
            {
                alpha = 0.0f;
            }
        }
        else
        {
            alpha = alpha + speed * Time.deltaTime;
            if (alpha > 1.0f)
            {
                alpha = 1.0f;

                if (nextScene!="none")
                {
                    SceneManager.LoadScene(nextScene);
                } 
            }
        }

        sprite.color = new Color(1.0f, 1.0f, 1.0f, alpha);

        // Master goes from 0 at alpha 0 down to −25 at full alpha; at speed 0.5, either fade takes
        // 2 seconds.
        mainMixer.SetFloat("Master", alpha * -25.0f);
    }

    public void Fade(string s)
    {
        UnityEngine.Debug.Log("Fade to " + s);
        state = true;
        nextScene = s;
    }
}
