/*
 * Runs the level-complete screen. Sequence reveals pass or fail icons for three criteria at timed
 * intervals, scores stars, has the GameManager's fader fade without a scene change, then sets
 * fadeOut. Update then fades this object's child images. At zero alpha it records completion and
 * best stars for the current moon in GameData, unlocks the next level, saves, clears the
 * checkpoint statics and loads the next level or the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameComplete : MonoBehaviour
{
    GameObject gameManagerObj;
    GameManager gameManagerScr;

    public GameObject restartObj;
    public GameObject restartObjPass;

    public GameObject hiddenObj;
    public GameObject hiddenObjPass;

    public GameObject noDamageObj;
    public GameObject noDamageObjPass;

    public GameObject stars1Obj;
    public GameObject stars2Obj;
    public GameObject stars3Obj;
    /// <summary>
    /// Holds 0 to 3 and is written into the level's star slot only when it beats the stored value.
    /// </summary>
    int stars;

    Image[] childObjs;

    bool fadeOut = false;
    float alpha = 1.0f;
    float speed = 0.5f;


    void Start()
    {
        // Children are captured once here. Update writes a colour to every slot, so each child
        // needs an Image and the child count must not change.
        childObjs = new Image[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            childObjs[i] = transform.GetChild(i).GetComponent<Image>();
        }

        gameManagerObj = GameObject.Find("GameManager");
        gameManagerScr = gameManagerObj.GetComponent<GameManager>();

        StartCoroutine(Sequence());
    }

    void Update()
    {

        if (fadeOut == true)
        {
            alpha = alpha - speed * Time.deltaTime;

            // At speed 0.5 the panel reaches zero about 2 seconds after fadeOut is set, and this
            // branch then runs the save and the scene load.
            if (alpha < 0.0f)
            {
                alpha = 0.0f;

                UnityEngine.Debug.Log("Moon = " + GameData.gD.moon + " " + GameData.gD.ioLevel);

                UnityEngine.Debug.Log("Europa = " + GameData.gD.europaLevel);
                UnityEngine.Debug.Log("Ganymede = " + GameData.gD.ganymedeLevel);
                UnityEngine.Debug.Log("Io = " + GameData.gD.ioLevel);

                string nl;

                // Only one of the three moon blocks can match; for any other moon value nothing is
                // saved or loaded and alpha stays at 0.
                if (GameData.gD.moon == "europa")
                {
                    // Here the level field counts from 1: index level−1 is the level just finished
                    // and index level is the next one.
                    if (GameData.gD.europaLevel < GameData.gD.europaLevelAvailable.Length)
                    {
                        // Builds the next level's scene name; for example, europaLevel 2 gives
                        // "LvlE030".
                        nl = "LvlE0" + (GameData.gD.europaLevel + 1).ToString() + "0";
                        GameData.gD.europaLevelComplete[GameData.gD.europaLevel - 1] = true;
                        // Stars only ever rise, so replaying a level with a lower score keeps the
                        // earlier best.
                        if (GameData.gD.europaLevelStars[GameData.gD.europaLevel - 1] < stars)
                        {
                            GameData.gD.europaLevelStars[GameData.gD.europaLevel - 1] = stars;
                        }
                        GameData.gD.europaLevelAvailable[GameData.gD.europaLevel] = true;
                    }
                    else
                    {
                        // When the level is not below the array length (6 with the default
                        // arrays), there is no next slot, so the player goes to Menu and nothing
                        // is unlocked.
                        nl = "Menu";
                        GameData.gD.europaLevelComplete[GameData.gD.europaLevel - 1] = true;
                        if (GameData.gD.europaLevelStars[GameData.gD.europaLevel - 1] < stars)
                        {
                            GameData.gD.europaLevelStars[GameData.gD.europaLevel - 1] = stars;
                        }
                    }
                    // Saved before the scene change so that the progress written above reaches
                    // disk.
                    GameData.gD.Save();

                    // These statics survive scene loads, so they are reset here to let the next
                    // level start without a checkpoint.
                    GameData.checkpointUsed = false;
                    GameData.checkpointNo = 0;

                    SceneManager.LoadScene(nl);
                }

                if (GameData.gD.moon == "ganymede")
                {
                    if (GameData.gD.ganymedeLevel < GameData.gD.ganymedeLevelAvailable.Length)
                    { 
                        nl = "LvlG0" + (GameData.gD.ganymedeLevel + 1).ToString() + "0";
                        GameData.gD.ganymedeLevelComplete[GameData.gD.ganymedeLevel - 1] = true;

                        if (GameData.gD.ganymedeLevelStars[GameData.gD.ganymedeLevel - 1] < stars)
                        {
                            GameData.gD.ganymedeLevelStars[GameData.gD.ganymedeLevel - 1] = stars;
                        }
                        GameData.gD.ganymedeLevelAvailable[GameData.gD.ganymedeLevel] = true;
                    }
                    else
                    {
                        nl = "Menu";
                        GameData.gD.ganymedeLevelComplete[GameData.gD.ganymedeLevel - 1] = true;
                        if (GameData.gD.ganymedeLevelStars[GameData.gD.ganymedeLevel - 1] < stars)
                        {
                            GameData.gD.ganymedeLevelStars[GameData.gD.ganymedeLevel - 1] = stars;
                        }
                    }
                    GameData.gD.Save();

                    GameData.checkpointUsed = false;
                    GameData.checkpointNo = 0;

                    SceneManager.LoadScene(nl);
                }

                if (GameData.gD.moon == "io")
                {
                    if (GameData.gD.ioLevel < GameData.gD.ioLevelAvailable.Length)
                    {
                        nl = "LvlI0" + (GameData.gD.ioLevel + 1).ToString() + "0";
                        GameData.gD.ioLevelComplete[GameData.gD.ioLevel - 1] = true;
                        if (GameData.gD.ioLevelStars[GameData.gD.ioLevel - 1] < stars)
                        {
                            GameData.gD.ioLevelStars[GameData.gD.ioLevel - 1] = stars;
                        }
                        GameData.gD.ioLevelAvailable[GameData.gD.ioLevel] = true;
                    }
                    else
                    {
                        nl = "Menu";
                        GameData.gD.ioLevelComplete[GameData.gD.ioLevel - 1] = true;
                        if (GameData.gD.ioLevelStars[GameData.gD.ioLevel - 1] < stars)
                        {
                            GameData.gD.ioLevelStars[GameData.gD.ioLevel - 1] = stars;
                        } 
                    }
                    GameData.gD.Save();

                    GameData.checkpointUsed = false;
                    GameData.checkpointNo = 0;

                    UnityEngine.Debug.Log(nl);

                    SceneManager.LoadScene(nl);
                }



            }

            for (int i = 0; i < transform.childCount; i++)
            {
                childObjs[i].color = new Color(1.0f, 1.0f, 1.0f, alpha);
            }
        }
    }

    /// <summary>
    /// Waits 1, 0.5, 0.5 and 2 seconds between reveals, then 2 more before the fader call and 2
    /// before fadeOut, about 8 seconds in all.
    /// </summary>
    IEnumerator Sequence()
    {
        yield return new WaitForSeconds(1.0f);

        if (GameData.checkpointUsed == false)
        {
            restartObjPass.SetActive(true);
        }
        else
        {
            restartObj.SetActive(true);
        }

        yield return new WaitForSeconds(0.5f);

        // Each criterion shows its pass icon only if no checkpoint was used, so using one fails
        // all three.
        if ((GameData.checkpointUsed == false)&&(gameManagerScr.loneSurvivorCollected == true))
        {
            hiddenObjPass.SetActive(true);
        }
        else
        {
            hiddenObj.SetActive(true);
        }

        yield return new WaitForSeconds(0.5f);

        if ((GameData.checkpointUsed == false) && (gameManagerScr.damaged == false))
        {
            noDamageObjPass.SetActive(true);
        }
        else
        {
            noDamageObj.SetActive(true);
        }

        yield return new WaitForSeconds(2.0f);

        // Every star requires an unused checkpoint. No damage plus the survivor gives 3, either
        // one of them gives 2, and neither gives 1. For example, an unused checkpoint, damage
        // taken and the survivor collected gives 2.
        if ((GameData.checkpointUsed == false) && (gameManagerScr.damaged == false) && (gameManagerScr.loneSurvivorCollected == true))
        {
            stars3Obj.SetActive(true);
            stars = 3;
        }
        else if ((GameData.checkpointUsed == false) && ((gameManagerScr.damaged == false) || (gameManagerScr.loneSurvivorCollected == true)))
        {
            stars2Obj.SetActive(true);
            stars = 2;
        }
        else if (GameData.checkpointUsed == false)
        {
            stars1Obj.SetActive(true);
            stars = 1;
        }
        else
        {
            // A used checkpoint scores 0 and shows no star object.
            stars = 0;
        }

        yield return new WaitForSeconds(2.0f);

        // Passing "none" makes the fader fade out without loading a scene; the load happens in
        // Update instead.
        gameManagerScr.faderObj.SendMessage("Fade", "none");

        yield return new WaitForSeconds(2.0f);

        fadeOut = true;
    }
}
