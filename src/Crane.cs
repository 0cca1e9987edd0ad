/*
 * Drives a crane trolley along a SliderJoint2D, raises and lowers its chain, and releases a
 * magnet. Update turns input into a direction, chain length changes and a magnet cooldown, and
 * burns fuel while moving. FixedUpdate then sets the joint motor, stretches each chain link to
 * chainLength, and sets engine volume from speed.
 */
using UnityEngine;

public class Crane : MonoBehaviour
{
    GameManager gameManagerScr;
    public bool demo;

    Rigidbody2D rB;
    bool active;
    string direction = "stop";
    public GameObject chainObj;
    GameObject[] chainPartObj;
    public GameObject engineSFXObj;
    AudioSource engineSFX;
    float fuel = 1;
    public float fuelBurn;
    /// <summary>
    /// Vertical scale applied to every chain link. Input stops changing it once it passes 0.5 or
    /// 3.5, so it can overshoot by one frame's step.
    /// </summary>
    public float chainLength = 1;

    public float speed;
    public float chainSpeed;
    SliderJoint2D motorJoint;

    public GameObject magnetObj;
    bool magnetActive = true;
    float magnetTimer;
    public float magnetTime;

    float viewDist = 50;
    float viewOffset = -40;

    bool wrecked;
    // Start is called before the first frame update
    void Start()
    {
        if (!demo)
        {
            gameManagerScr = GameObject.Find("GameManager").GetComponent<GameManager>();
        }

        rB = GetComponent<Rigidbody2D>();
        motorJoint = GetComponent<SliderJoint2D>();

        chainPartObj = new GameObject[chainObj.transform.childCount];
        for (int a = 0; a < chainObj.transform.childCount; a++)
        {
            chainPartObj[a] = chainObj.transform.GetChild(a).gameObject;
        }

        engineSFX = engineSFXObj.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Direction resets every frame, so the trolley stops as soon as no key is held. A wins
        // over D when both are held.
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
                gameManagerScr.fuel = fuel;
                if (fuel > 0)
                {
                    if (!wrecked)
                    {
                        if (Input.GetKey("a") || gameManagerScr.lhsBtn)
                        {
                            direction = "left";
                        }
                        else if (Input.GetKey("d") || gameManagerScr.rhsBtn)
                        {
                            direction = "right";
                        }

                        if (Input.GetKey("w") || gameManagerScr.upBtn)
                        {
                            if (chainLength > 0.5)
                            {
                                chainLength -= Time.deltaTime * chainSpeed;
                            }
                        }
                        else if (Input.GetKey("s") || gameManagerScr.downBtn)
                        {
                            if (chainLength < 3.5f)
                            {
                                chainLength += Time.deltaTime * chainSpeed;
                            }
                        }

                        // Pressing R sends SetMagnet and starts a magnetTime cooldown. Once that
                        // passes, Update sends SetMagnet again and re-arms the key.
                        if (Input.GetKey("r") || gameManagerScr.magnetBtn)
                        {
                            if (magnetActive)
                            {
                                magnetObj.SendMessage("SetMagnet", false);
                                magnetActive = false;
                                magnetTimer = Time.time + magnetTime;
                            }
                        }
                    }
                }
            }
        }

        if (!magnetActive && Time.time > magnetTimer)
        {
            magnetObj.SendMessage("SetMagnet", false);
            magnetActive = true;
        }

        // Moving burns a tenth of fuelBurn per second. Chain and magnet use cost no fuel.
        if (direction != "stop")
        {
            fuel -= fuelBurn * 0.1f * Time.deltaTime;
        }
        if (fuel < 0)
        {
            fuel = 0;
        }
    }

    void FixedUpdate()
    {
        // The motor is a struct copy, so it is written back after the speed is set: positive for
        // left, negative for right, zero when stopped.
        JointMotor2D motor = motorJoint.motor;
        if (direction == "left")
        {
            motor.motorSpeed = speed;
        }
        else if (direction == "right")
        {
            motor.motorSpeed = -speed;
        }
        else
        {
            motor.motorSpeed = 0;
        }
        
        motorJoint.motor = motor;

        int a;

        for (a=0; a<chainObj.transform.childCount;a++) 
        {
            chainPartObj[a].transform.localScale = new Vector3(1,chainLength,1);
        }

        float volume = 0;
        // Volume is the current speed as a fraction of the motor speed, capped at 1. For example,
        // moving at 2 with speed 4 gives 0.5.
        volume =  rB.velocity.magnitude / speed;
 
        if (volume > 1)
        {
            volume = 1;
        }

        engineSFX.volume = volume;
    }

    /// <summary>
    /// Sets control on or off and pushes this crane's closer camera zoom and offset to the
    /// GameManager.
    /// </summary>
    void Activate(bool v)
    {
        active = v;
        GameObject.Find("GameManager").GetComponent<GameManager>().playerZoom = viewDist;
        GameObject.Find("GameManager").GetComponent<GameManager>().viewOffset = viewOffset;
    }

    /// <summary>
    /// Accepts damage messages and ignores them.
    /// </summary>
    public void DamageReceiver(string v)
    {

    }
}
