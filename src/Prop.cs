/*
 * Breakable prop: the first collision records what hit it, if an explosion object is set. When one
 * of its 2D joints breaks, it shows the explosion, pushes the recorded body away and disables the
 * listed objects.
 */
using UnityEngine;

public class Prop : MonoBehaviour
{
    public GameObject explosionObj;
    public GameObject[] disableObj;
    bool broken;
    bool exploded;
    Collision2D impactedObj;

    private void OnJointBreak2D(Joint2D brokenJoint)
    {
        exploded = true;
        if (explosionObj)
        {
            explosionObj.SetActive(true);
        }

        if (impactedObj != null && impactedObj.rigidbody != null)
        {
            // Force is the offset from the prop to the hitter times 100, so a body farther away
            // gets a stronger push. Example: an offset of (2, 1) gives a force of (200, 100).
            impactedObj.rigidbody.AddForce((impactedObj.transform.position - transform.position) * 100);
        }

        for (int i = 0; i < disableObj.Length; i++)
        {
            disableObj[i].SetActive(false);
        }
        
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (!broken)
        {
            if (explosionObj)
            {
                impactedObj = other;
            }
            
        }

        // Set after any first contact, even without an explosion object, so later collisions never
        // replace the recorded hitter.
        broken = true;
    }
}
