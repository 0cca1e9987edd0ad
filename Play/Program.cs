// The start: does the part of Unity's player that loads the game's scenes and runs their frames,
// and reads commands from standard input, one a line, until the input ends.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Engine.buildScene = Scenes.Build;
SceneManager.LoadScene("Splash");
Engine.Frame();

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    float seconds = 0;
    // Only the last word is tried as a time. For "hold ad 1.5", seconds is 1.5, so Engine.Run
    // holds keys a and d for Math.Round(1.5 * 60) = 90 frames.
    bool timed = word.Length > 1 && float.TryParse(word[word.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
    GameObject target = word.Length > 2 && word[0] == "send" ? GameObject.Find(word[1]) : null;
    if (word.Length == 3 && word[0] == "hold" && timed)
    {
        Engine.Run(seconds, word[1]);
    }
    else if (word.Length == 2 && word[0] == "wait" && timed)
    {
        Engine.Run(seconds);
    }
    else if (target != null && word.Length <= 4)
    {
        if (word.Length == 3)
        {
            target.SendMessage(word[2]);
        }
        else
        {
            // A fourth word is passed as the one argument, typed by Argument.
            target.SendMessage(word[2], Argument(word[3]));
        }
        Engine.Frame();
    }
    else
    {
        Console.WriteLine("Can't read: " + line);
        // An unreadable line prints no status.
        continue;
    }
    Console.WriteLine(Status());
}

// Tries int, then float, then bool, and otherwise keeps the text: "3" gives int 3, "0.5" gives
// float 0.5 and "True" gives a bool.
static object Argument(string s)
{
    if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
    {
        return i;
    }
    if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
    {
        return f;
    }
    return bool.TryParse(s, out bool b) ? b : s;
}

static string Status()
{
    string status = string.Format(CultureInfo.InvariantCulture, "t={0:F2} scene={1}", Time.time, SceneManager.GetActiveScene().name);
    // Only level scenes build an object named GameManager, so other scenes print just the time and
    // the scene name.
    GameObject gameManagerObj = GameObject.Find("GameManager");
    if (gameManagerObj == null)
    {
        return status;
    }
    GameManager gm = gameManagerObj.GetComponent<GameManager>();
    Vector3 p = gm.playerObj.transform.position;
    return status + string.Format(CultureInfo.InvariantCulture, " vehicle={0} pos=({1:F1}, {2:F1}) speed={3:F2} tilt={4:F0} fuel={5:F2} controls={6} survivors={7}",
        gm.playerObj.name, p.x, p.y, gm.playerSpeed, gm.playerRot, gm.fuel, gm.controlsActive ? "on" : "off", gm.loneSurvivorTextObj.GetComponent<Text>().text);
}
