/*
 * Drives a player vehicle, or a demo copy of it, from keyboard keys or from on-screen button flags
 * held by GameManager. Update reads input into a direction string and a lifter motor speed, runs
 * the magnet cooldown, burns fuel and reports a wreck after a delay. FixedUpdate then applies the
 * direction to every wheel hinge motor, writes the cached lifter motor back, sets engine volume
 * from wheel spin and reports speed and rotation. Activate switches input on or off and hands this
 * vehicle's view values to GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagBuggy : MonoBehaviour
{
    GameManager gameManagerScr;
    public bool demo;
    /// <summary>
    /// Written in Update and read in FixedUpdate; holds one of "stop", "left" or "right".
    /// </summary>
    string direction = "stop";
    Rigidbody2D rB;
    bool active;
    public GameObject[] wheelObj;
    HingeJoint2D[] wheelJoint;
    public GameObject engineSFXObj;
    public GameObject lifterObj;
    HingeJoint2D lifterJoint;
    /// <summary>
    /// Copy of the lifter joint's motor struct, so speed changes made in Update only reach the
    /// joint when FixedUpdate assigns it back.
    /// </summary>
    JointMotor2D lifterMotor;
    public float lifterSpeed;
    AudioSource engineSFX;
    /// <summary>
    /// Remaining fuel, from 1 when full down to 0, clamped in Update.
    /// </summary>
    float fuel = 1;
    public float fuelBurn;
    public float speed;
    float viewDist = 25;
    float viewOffset;
    bool wrecked;
    float wreckedTimer;
    public GameObject magnetObj;
    bool magnetActive = true;
    float magnetTimer;
    public float magnetTime;
    AudioSource emergencySFX;

    // Start is called before the first frame update
    void Start()
    {
        // In demo mode gameManagerScr stays null, and controlsActive then stays false, so the
        // input block in Update never reads it.
        if (!demo)
        {
            gameManagerScr = GameObject.Find("GameManager").GetComponent<GameManager>();
        }
        
        rB = GetComponent<Rigidbody2D>();
        emergencySFX = GetComponent<AudioSource>();
        // One hinge per wheel, index-matched to wheelObj so FixedUpdate can walk both arrays in
        // the same loop.
        wheelJoint = new HingeJoint2D[wheelObj.Length];
        for (int i = 0; i < wheelObj.Length; i++)
        {
            wheelJoint[i] = wheelObj[i].GetComponent<HingeJoint2D>();

        }
        engineSFX = engineSFXObj.GetComponent<AudioSource>();
        lifterJoint = lifterObj.GetComponent<HingeJoint2D>();
        lifterMotor = lifterJoint.motor;
    }

    // Update is called once per frame
    void Update()
    {
        // Reset every frame, so the wheels stop driving unless a drive key or button is held this
        // frame.
        direction = "stop";
        bool controlsActive = false;

        if (!demo)
        {
            controlsActive = gameManagerScr.controlsActive;
        }
        
        if (active)
        {
            if (controlsActive)
            {
                // Fuel is pushed to GameManager before this frame's burn, and only while this
                // vehicle is active with controls on.
                gameManagerScr.fuel = fuel;
                if (fuel > 0 && !wrecked)
                {
                    if (Input.GetKey("a") || gameManagerScr.lhsBtn)
                    {
                        direction = "left";
                    } else if (Input.GetKey("d") || gameManagerScr.rhsBtn)
                    {
                        direction = "right";
                    }
                    // q turns the lifter toward negative angles and stops it at -180 degrees; e
                    // turns it back and stops it at 0, keeping the arm between those two angles.
                    if (Input.GetKey("q") || gameManagerScr.lhsDirBtn)
                    {
                        if (lifterJoint.jointAngle > -180)
                        {
                            lifterMotor.motorSpeed = -lifterSpeed;
                        } else
                        {
                            lifterMotor.motorSpeed = 0;
                        }
                    } else if (Input.GetKey("e") || gameManagerScr.rhsDirBtn)
                    {
                        if (lifterJoint.jointAngle < 0)
                        {
                            lifterMotor.motorSpeed = lifterSpeed;
                        } else
                        {
                            lifterMotor.motorSpeed = 0;
                        }
                    }
                    else
                    {
                        lifterMotor.motorSpeed = 0;
                    }

                    // Holding the key during cooldown does nothing, because magnetActive stays
                    // false until the timer below expires. Example: magnetTime 2 pressed at 10 s
                    // sends the second SetMagnet on the first frame after 12 s.
                    if (Input.GetKey("r") || gameManagerScr.magnetBtn)
                    {
                        if (magnetActive)
                        {
                            magnetObj.SendMessage("SetMagnet");
                            magnetActive = false;
                            magnetTimer = Time.time + magnetTime;
                        }
                    } 
                }
            }
        }

        // Runs whatever the control state, so the magnet is toggled back even if controls were
        // switched off during the cooldown.
        if (!magnetActive)
        {
            if (Time.time > magnetTimer)
            {
                magnetObj.SendMessage("SetMagnet");
                magnetActive = true;
            }
        }
        
        if (direction != "stop")
        {
            // Fuel drains only while a drive direction is set. Example: fuelBurn 0.5 burns 0.05
            // per second, so a full tank lasts 20 seconds of driving.
            fuel -= fuelBurn * 0.1f * Time.deltaTime;
        }

        if (fuel < 0)
        {
            fuel = 0;
        }

        // The wreck reaches GameManager only once wreckedTimer has passed, four seconds after the
        // hit.
        if (wrecked && !demo)
        {
            if (Time.time > wreckedTimer)
            {
                gameManagerScr.wrecked = true;
            }
        }
    }

    private void FixedUpdate()
    {
        if (direction == "left")
        {
            for (int i = 0; i < wheelObj.Length; i++)
            {
                // JointMotor2D is a struct, so each motor is copied, edited and assigned back;
                // editing the copy alone would not change the joint.
                JointMotor2D motor = wheelJoint[i].motor;
                motor.motorSpeed = -speed;
                wheelJoint[i].motor = motor;
            }
        } else if (direction == "right")
        {
            for (int i = 0; i < wheelObj.Length; i++)
            {
                JointMotor2D motor = wheelJoint[i].motor;
                motor.motorSpeed = speed;
                wheelJoint[i].motor = motor;
            }
        } else
        {
            for (int i = 0; i < wheelObj.Length; i++)
            {
                JointMotor2D motor = wheelJoint[i].motor;
                motor.motorSpeed = 0;
                wheelJoint[i].motor = motor;
            }
        }
        
        // Signed wheel spins are summed, so wheels turning opposite ways partly cancel; the total
        // is divided by wheel count times motor speed and capped at 1. Example: two wheels, speed
        // 500, spins -400 and -450 give 850 / 1000 = 0.85.
        float engineVol = 0;

        for (int i = 0; i < wheelObj.Length; i++)
        {
            engineVol += wheelObj[i].GetComponent<Rigidbody2D>().angularVelocity;
        }

        engineVol = Mathf.Abs(engineVol);
        engineVol = engineVol / (wheelObj.Length * speed);

        if (engineVol > 1)
        {
            engineVol = 1;
        }

        engineSFX.volume = engineVol;

        if (active)
        {
            gameManagerScr.playerSpeed = rB.velocity.magnitude;
            gameManagerScr.playerRot = transform.rotation.eulerAngles.z;
        }

        // Applies the lifter speed chosen in Update.
        lifterJoint.motor = lifterMotor;
    }
    /// <summary>
    /// Sets whether this vehicle takes input and publishes its viewDist of 25 and its viewOffset to
    /// GameManager.
    /// </summary>
    void Activate(bool v)
    {
        active = v;
        GameObject.Find("GameManager").GetComponent<GameManager>().playerZoom = viewDist;
        GameObject.Find("GameManager").GetComponent<GameManager>().viewOffset = viewOffset;
    }

    /// <summary>
    /// Only a "tank" hit counts, and only the first one, so later hits leave wreckedTimer
    /// untouched. Example: a hit at 30 s sounds the alarm at 30.5 s and reports the wreck after 34
    /// s.
    /// </summary>
    public void DamageReceiver(string v)
    {
        if (v == "tank" && !wrecked)
        {
            if (!wrecked)
            {
                StartCoroutine(Emergency());
            }   
            wrecked = true;
            wreckedTimer = Time.time + 4;
        }
    }

    /// <summary>
    /// Plays the alarm half a second after the hit.
    /// </summary>
    IEnumerator Emergency()
    {
        yield return new WaitForSeconds(0.5f);
        emergencySFX.Play();
    }
}
