/*
 * Marks the lab as wrecked, on itself and on the game manager, when it receives damage tagged
 * "body"; any other damage string is ignored.
 */
using UnityEngine;

public class ResearchLab : MonoBehaviour
{
    private GameObject gameManagerObj;
    private GameManager gameManagerScr;

    public bool wrecked;

	// Use this for initialization
	void Start ()
    {
        gameManagerObj = GameObject.Find("GameManager");
        gameManagerScr = gameManagerObj.GetComponent<GameManager>();
    }

    public void DamageReceiver(string v)
    {
        if (v == "body")
        {
            gameManagerScr.wrecked = true;
            wrecked = true;
        }
    }
}
