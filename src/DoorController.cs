/*
 * Moves a pair of slider-jointed door bodies from a trigger sensor. Each physics step that a
 * collider stays in the trigger pushes a deadline one second ahead. FixedUpdate drives both joint
 * motors at +2 while that deadline lies ahead and at −2 once it passes. The motors are rewritten
 * only when the direction flips, and a hum sound follows the speed of the first body.
 */
using UnityEngine;

public class DoorController : MonoBehaviour
{

    /// <summary>
    /// Must hold at least two objects with a SliderJoint2D, because the loop below writes indices 0
    /// and 1.
    /// </summary>
    public GameObject[] door;

    private bool sensorActivated = false;
    private float sensorTmr;
    private AudioSource humSfx;
    private Rigidbody2D doorRB;

    private float dirSpeed = 2.0f;
    private float dirSpeedOld = 2.0f;

    void Start()
    {
        humSfx = GetComponent<AudioSource>();
        doorRB = door[0].GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {

        if (Time.time > sensorTmr)
        {
            sensorActivated = false;
        }
            else
        {
            sensorActivated = true;
        }

        if (sensorActivated == true)
        {
            dirSpeed = 2.0f;
        }
        else
        {
            dirSpeed = -2.0f;
        }

        // dirSpeedOld starts at 2, so the first step without contact already flips to −2 and
        // writes both motors.
        if (dirSpeedOld != dirSpeed)
        {
            for (int i = 0; i <= 1; i++)
            {
                JointMotor2D jointMotor = door[0].GetComponent<SliderJoint2D>().motor;
                door[i].GetComponent<SliderJoint2D>().useLimits = false;
                door[i].GetComponent<SliderJoint2D>().motor = jointMotor;
                door[i].GetComponent<SliderJoint2D>().useLimits = true;
                jointMotor.motorSpeed = dirSpeed;
                door[i].GetComponent<SliderJoint2D>().motor = jointMotor;
            }
        }

        dirSpeedOld = dirSpeed;

        // if door is moving then play else stop sound

        Vector2 s = doorRB.velocity;
        if ((s.magnitude > 0.1f)&&(humSfx.isPlaying == false))
        {
            humSfx.Play();
        }

        if ((doorRB.velocity.magnitude < 0.1f) && (humSfx.isPlaying == true))
        {
            humSfx.Stop();
        }
    } // fixedupdate

    void OnTriggerStay2D(Collider2D other)
    {
        sensorTmr = Time.time + 1.0f;
    }

} // script
