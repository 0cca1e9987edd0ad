/*
 * At start, turns the GameManager's UI object back on and sends ActivateStartObj to the
 * CheckPointManager; this object stays active afterwards.
 */
using UnityEngine;

public class ActionShowUI : MonoBehaviour
{    
    // Use this for initialization
    public float delay;

    void Start ()
    {
        GameObject.Find("GameManager").GetComponent<GameManager>().uiManagerObj.SetActive(true);
        GameObject.Find("CheckPointManager").SendMessage("ActivateStartObj");
    }
}
