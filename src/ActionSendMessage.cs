/*
 * Sends functionName with the bool value to msgObj once at start, with no delay or chaining.
 */
using UnityEngine;

public class ActionSendMessage : MonoBehaviour
{
    public GameObject msgObj;
    public string functionName;
    public bool value;

    // Use this for initialization
    void Start ()
    {
        msgObj.SendMessage(functionName, value);
    }
}
