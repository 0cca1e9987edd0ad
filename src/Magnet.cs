/*
 * Holds objects tagged "Magnetic" with a hinge joint and shows its state on three lights: green
 * while holding, red when switched off, yellow when armed but empty. A collision while armed and
 * empty anchors the joint at the first child of the hit body within 2 units. Update releases the
 * load once it drifts past a break distance fixed at pickup. SetMagnet toggles between off and
 * armed and is public so other objects can switch it.
 */
using UnityEngine;

public class Magnet : MonoBehaviour
{
    HingeJoint2D magnetJoint;
    public GameObject lightGreen;
    public GameObject lightYellow;
    public GameObject lightRed;
    /// <summary>
    /// Armed flag; pickup only happens while this is true.
    /// </summary>
    bool active = true;
    float breakDistance = 0;
    public float breakThreshold;

    // Start is called before the first frame update
    void Start()
    {
        magnetJoint = GetComponent<HingeJoint2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (magnetJoint.enabled)
        {
            // Calling SetMagnet twice first drops the load and shows red, then re-arms and shows
            // yellow, so a broken hold leaves the magnet ready for the next pickup.
            if (Vector2.Distance(transform.position, magnetJoint.connectedBody.transform.position) > breakDistance)
            {
                SetMagnet();
                SetMagnet();
            }
        }
    }

    /// <summary>
    /// Turns all three lights off, then one on; any value other than "green" or "yellow" shows red.
    /// </summary>
    void SetLight(string s)
    {
        lightGreen.SetActive(false);
        lightYellow.SetActive(false);
        lightRed.SetActive(false);
        if (s == "green")
        {
            lightGreen.SetActive(true);
        } else if (s == "yellow")
        {
            lightYellow.SetActive(true);
        } else
        {
            lightRed.SetActive(true);
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Magnetic" && active)
        {
            if (!magnetJoint.enabled)
            {
                // Scans the hit body's children in order and anchors at the first one within 2
                // units of the magnet, using its local position as the connected anchor; if no
                // child is in range nothing is picked up.
                for (int i = 0; i < coll.rigidbody.transform.childCount; i++)
                {
                    Debug.Log("scanning");
                    if (Vector2.Distance(transform.position, coll.rigidbody.transform.GetChild(i).position) < 2)
                    {
                        magnetJoint.connectedBody = coll.rigidbody;
                        magnetJoint.connectedAnchor = coll.rigidbody.transform.GetChild(i).localPosition;
                        magnetJoint.enabled = true;
                        SetLight("green");
                        // Break limit is the distance at pickup plus breakThreshold. Example: 1.5
                        // apart with a threshold of 0.5 releases beyond 2.0.
                        breakDistance = Vector2.Distance(transform.position, coll.transform.position) + breakThreshold;
                        break;
                    }
                }

            }
        }
    }

    /// <summary>
    /// When armed, this releases any load, disarms and shows red; when disarmed, it re-arms and
    /// shows yellow, and the joint stays off until the next collision.
    /// </summary>
    public void SetMagnet()
    {
        if (active)
        {
            magnetJoint.enabled = false;
            active = false;
            SetLight("red");
        }
        else
        {
            active = true;
            SetLight("yellow");
        }
    }
    
}
