/*
 * Drives a cargo vehicle that has two hinged doors. Update reads driving and door input into a
 * direction and door commands, with a four-second cooldown between door operations. FixedUpdate
 * sets the wheel motors and the engine volume, and reports speed and rotation to GameManager while
 * active. OperateDoor flips the doors between open and closed by driving their hinge motors, and a
 * body hit ends the run at once. With demo set, no GameManager is looked up, so no input is taken.
 */
using UnityEngine;

public class CargoBuggy : MonoBehaviour
{
    private GameManager gameManagerScr;
    public bool demo;

    private Rigidbody2D rB;
    private bool active;

    /// <summary>
    /// This is the state last commanded by OperateDoor; the doors themselves move by physics within
    /// their hinge limits.
    /// </summary>
    private string doorState = "close";
    public GameObject[] door;
    public GameObject doorOpenSFXObj;
    public GameObject doorCloseSFXObj;
    private float doorTimer;
    /// <summary>
    /// doorReady is false for doorTime seconds after each door operation. Holding the door key
    /// therefore toggles the doors once every four seconds, not every frame.
    /// </summary>
    private bool doorReady = true;
    private float doorSpeed = 10;
    private float doorTime = 4;

    public GameObject[] wheelObj;
    private HingeJoint2D[] wheelJoint;

    public GameObject engineSFXObj;
    private AudioSource engineSFX;

    private string direction = "stop";

    private float fuel = 1;
    public float fuelBurn;
    public float speed;

    private float viewDist = 60;
    private float viewOffset;
    
    private bool wrecked;
    private float wreckedTimer;


    // Start is called before the first frame update
    void Start()
    {
        if (!demo) {
            gameManagerScr = GameObject.Find("GameManager").GetComponent<GameManager>();
        }
        rB = GetComponent<Rigidbody2D>();

        wheelJoint = new HingeJoint2D[wheelObj.Length];
        for (int i = 0; i < wheelObj.Length; i++) {
            wheelJoint[i] = wheelObj[i].GetComponent<HingeJoint2D>();
        }

        engineSFX = engineSFXObj.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {   
        // This is reset every frame, so the wheels stop once input is released; FixedUpdate reads
        // it.
        direction = "stop";
        
        bool ControlsActive = false;
        if (!demo) {
            ControlsActive = gameManagerScr.controlsActive;
        }

        if (active) {
            if (ControlsActive) {
                gameManagerScr.fuel = fuel;
                if (fuel > 0 && !wrecked) {
                    if (Input.GetKey("a") || gameManagerScr.lhsBtn) {
                        direction = "left";
                    }
                    else if (Input.GetKey("d") || gameManagerScr.rhsBtn) {
                        direction = "right";
                    }

                    // The door check is inside the fuel and wreck check, so the doors cannot be
                    // worked with an empty tank or a wrecked vehicle.
                    if (Input.GetKey("h") || gameManagerScr.doorBtn) {
                        if (doorReady) {
                            OperateDoor(true);
                        }
                    }
                }
                
            }
        }

        // Doors
        if (!doorReady && Time.time > doorTimer) {
            // This re-arms the door input once the cooldown set in OperateDoor has passed.
            doorReady = true;
        }

        // Fuel
        if (direction != "stop") {
            // Burns fuelBurn * 0.1 per second while moving, starting from 1; with fuelBurn 2 the
            // tank empties in 5 seconds.
            fuel -= fuelBurn * 0.1f * Time.deltaTime;
        }
        if (fuel < 0) {
            fuel = 0;
        }

            
    }

    void FixedUpdate() {
        
        if (direction == "left") {
            for (int i = 0; i < wheelObj.Length; i++) {
                // JointMotor2D is a struct, so the copy must be written back to the joint.
                JointMotor2D jm = wheelJoint[i].motor;
                jm.motorSpeed = -speed;
                wheelJoint[i].motor = jm;
            }
            
        }
        else if (direction == "right") {
            for (int i = 0; i < wheelObj.Length; i++) {
                JointMotor2D jm = wheelJoint[i].motor;
                jm.motorSpeed = speed;
                wheelJoint[i].motor = jm;
            }
        }
        else {
            for (int i = 0; i < wheelObj.Length; i++) {
                JointMotor2D jm = wheelJoint[i].motor;
                jm.motorSpeed = 0;
                wheelJoint[i].motor = jm;
            }
        }

        float volume = 0;
        for (int i = 0; i < wheelObj.Length; i++) {
            volume += wheelObj[i].GetComponent<Rigidbody2D>().angularVelocity;
        }
        volume = Mathf.Abs(volume);
        // With three wheels, speed 400 and a summed spin of 600, the volume is 600 / 1200 = 0.5;
        // the value is capped at 1.
        volume /= wheelObj.Length * speed;
        if (volume > 1) {
            volume = 1;
        }
        engineSFX.volume = volume;

        if (active) {
            gameManagerScr.playerSpeed = rB.velocity.magnitude;
            gameManagerScr.playerRot = transform.rotation.eulerAngles.z;
        }

    }

    /// <summary>
    /// Toggles doorState and drives both door hinges in opposite directions. Opening uses a motor
    /// torque of 100, and closing uses 3000, so the doors close with more force. The door array
    /// needs at least two entries, because both indices are read. The sound argument picks whether
    /// the open or close sound object is re-enabled.
    /// </summary>
    public void OperateDoor(bool sound) {
        string newState;
        if (doorState == "open") {
            newState = "close";
        }
        else {
            newState = "open";
        }

        if (newState == "open") {
            Debug.Log("open doors");
            doorState = "open";
            
            // The sound object is always switched off first, and switched on again only when sound
            // is true.
            if (door[0].GetComponent<HingeJoint2D>() || door[1].GetComponent<HingeJoint2D>()) {
                doorOpenSFXObj.SetActive(false);
                if (sound) {
                    doorOpenSFXObj.SetActive(true);
                }
            }
            
            if (door[0].GetComponent<HingeJoint2D>()) {
                JointMotor2D jm;
                jm = door[0].GetComponent<HingeJoint2D>().motor;
                // Limits are turned off, the current motor is reassigned, and then limits are
                // turned on again before the new motor speed is applied.
                door[0].GetComponent<HingeJoint2D>().useLimits = false;
                door[0].GetComponent<HingeJoint2D>().motor = jm;
                door[0].GetComponent<HingeJoint2D>().useLimits = true;
                // Door 0 opens with negative speed and door 1 with positive speed; closing
                // reverses both signs.
                jm.motorSpeed = -doorSpeed;
                jm.maxMotorTorque = 100;
                door[0].GetComponent<HingeJoint2D>().motor = jm;
            }

            if (door[1].GetComponent<HingeJoint2D>()) {
                JointMotor2D jm;
                jm = door[1].GetComponent<HingeJoint2D>().motor;
                door[1].GetComponent<HingeJoint2D>().useLimits = false;
                door[1].GetComponent<HingeJoint2D>().motor = jm;
                door[1].GetComponent<HingeJoint2D>().useLimits = true;
                jm.motorSpeed = doorSpeed;
                jm.maxMotorTorque = 100;
                door[1].GetComponent<HingeJoint2D>().motor = jm;
            }
        }
        else {
            Debug.Log("close doors");
            doorState = "close";
            
            if (door[0].GetComponent<HingeJoint2D>() || door[1].GetComponent<HingeJoint2D>()) {
                doorCloseSFXObj.SetActive(false);
                if (sound) {
                    doorCloseSFXObj.SetActive(true);
                }
            }
            
            if (door[0].GetComponent<HingeJoint2D>()) {    
                JointMotor2D jm;
                jm = door[0].GetComponent<HingeJoint2D>().motor;
                door[0].GetComponent<HingeJoint2D>().useLimits = false;
                door[0].GetComponent<HingeJoint2D>().motor = jm;
                door[0].GetComponent<HingeJoint2D>().useLimits = true;
                jm.motorSpeed = doorSpeed;
                jm.maxMotorTorque = 3000;
                door[0].GetComponent<HingeJoint2D>().motor = jm;
            }

            if (door[1].GetComponent<HingeJoint2D>()) {
                JointMotor2D jm;
                jm = door[1].GetComponent<HingeJoint2D>().motor;
                door[1].GetComponent<HingeJoint2D>().useLimits = false;
                door[1].GetComponent<HingeJoint2D>().motor = jm;
                door[1].GetComponent<HingeJoint2D>().useLimits = true;
                jm.motorSpeed = -doorSpeed;
                jm.maxMotorTorque = 3000;
                door[1].GetComponent<HingeJoint2D>().motor = jm;
            }
        }

        // This starts the cooldown that Update uses to re-enable door input.
        doorTimer = Time.time + doorTime;

        doorReady = false;
    }

    /// <summary>
    /// Sets whether this vehicle takes input and reports to GameManager. It also gives GameManager
    /// a zoom distance of 60 and this vehicle's view offset, which the camera reads.
    /// </summary>
    void Activate(bool v) {
        active = v;
        GameObject.Find("GameManager").GetComponent<GameManager>().playerZoom = viewDist;
        GameObject.Find("GameManager").GetComponent<GameManager>().viewOffset = viewOffset;
    }


    public void DamageReceiver(string v) {
        // A "body" hit flags GameManager as wrecked at once and blocks further driving and door
        // input.
        if (v == "body") {
            gameManagerScr.wrecked = true;
            wrecked = true;
        }
    }
}
