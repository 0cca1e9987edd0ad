/*
 * At start, when moon is "europa", it unlocks the first Europa level, counts a play, saves, and
 * asks the Fader to load LvlE010.
 */
using UnityEngine;

public class ActionFadeToScene : MonoBehaviour
{    
    public string moon;

    void Start ()
    {
        // Any other moon value leaves the game data untouched.
        if(moon == "europa")
        {
            GameData.gD.europaLevelAvailable[0] = true; // available level 0 after this area
            GameData.gD.noPlays++;
            GameData.gD.Save();

            GameObject.Find("Fader").SendMessage("Fade", "LvlE010");
        }
    }
}
