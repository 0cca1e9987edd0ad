/*
 * Runs an endless launch cycle on two slider joints. The latch motor drives one way for delay1
 * seconds, then the other way for delay2. A sound then plays and the slide's motor is switched on
 * for one second and off again. After a delay3 pause the cycle repeats.
 */
using UnityEngine;
using System.Collections;

public class LauncherController : MonoBehaviour
{

    public GameObject slideObj;
    public GameObject latchObj;
    public float delay1;
    public float delay2;
    public float delay3;
    public float speed;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Launcher());
    }

    IEnumerator Launcher()
    {
        bool timer = true;
        while (timer)
        {
            timer = true;
            // JointMotor2D is a struct, so the copy is changed and written back for a new speed to
            // take effect.
            JointMotor2D jMotor = latchObj.GetComponent<SliderJoint2D>().motor;
            latchObj.GetComponent<SliderJoint2D>().useLimits = false;
            latchObj.GetComponent<SliderJoint2D>().motor = jMotor;
            latchObj.GetComponent<SliderJoint2D>().useLimits = true;
            jMotor.motorSpeed = 10;
            latchObj.GetComponent<SliderJoint2D>().motor = jMotor;
            yield return new WaitForSeconds(delay1);
            latchObj.GetComponent<SliderJoint2D>().useLimits = false;
            latchObj.GetComponent<SliderJoint2D>().motor = jMotor;
            latchObj.GetComponent<SliderJoint2D>().useLimits = true;
            jMotor.motorSpeed = -10;
            latchObj.GetComponent<SliderJoint2D>().motor = jMotor;
            yield return new WaitForSeconds(delay2);
            GetComponent<AudioSource>().Play();
            slideObj.GetComponent<SliderJoint2D>().useLimits = false;
            slideObj.GetComponent<SliderJoint2D>().useLimits = true;
            // The slide moves under its own configured motor only during this one-second window.
            slideObj.GetComponent<SliderJoint2D>().useMotor = true;
            yield return new WaitForSeconds(1);
            slideObj.GetComponent<SliderJoint2D>().useLimits = false;
            slideObj.GetComponent<SliderJoint2D>().useLimits = true;
            slideObj.GetComponent<SliderJoint2D>().useMotor = false;

            yield return new WaitForSeconds(delay3);
        }
    }
}
