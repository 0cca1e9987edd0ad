/*
 * Flies a carrier craft that has two tilting side engines and a main engine, driven by keys or by
 * on-screen buttons read through the GameManager. Update turns input into per-frame engine flags,
 * runs the door and landing-gear cooldowns and burns fuel. FixedUpdate then turns those same flags
 * into forces, ground-dust effects, flame particles and engine sound. Doors and feet toggle by
 * driving SliderJoint2D motors one way or the other, and OperateClamps hides or releases a carried
 * lander. Damage messages switch off the main engine or wreck the craft, and Activate hands player
 * control and camera settings to this craft.
 */
using UnityEngine;

public class Carrier : MonoBehaviour
{
    /// <summary>
    /// Found by name in Awake and left null when demo is true, so a demo craft never reads player
    /// input.
    /// </summary>
    GameManager gameManagerScr;
    public bool demo;
    public bool useClamping;
    public float landGearHeight;

    public Transform lhsEnginePos;
    public Transform rhsEnginePos;
    /// <summary>
    /// Door and foot states are only ever compared against "open", and any other value counts as
    /// shut, so the first toggle always opens.
    /// </summary>
    string doorState = "closed";
    /// <summary>
    /// False during the cooldown after a toggle. Update sets it back once Time.time passes
    /// doorTimer, which is doorTime (4) seconds after the toggle.
    /// </summary>
    bool doorReady = true;
    /// <summary>
    /// Motor speed given to each door slider joint: opening uses the positive value and closing
    /// uses the negative one.
    /// </summary>
    float doorSpeed = 4;
    float doorTime = 4;
    float doorTimer;

    string footState = "close";
    bool footReady = true;
    /// <summary>
    /// Foot slider speed, much slower than the doors. As with the doors, the sign picks the
    /// direction.
    /// </summary>
    float footSpeed = 0.5f;
    float footTime = 4;
    float footTimer;

    /// <summary>
    /// Base thrust per side engine. The right engine is scaled by engineBias, and the main engine
    /// uses three times this value.
    /// </summary>
    public float enginePower;
    public float engineBias;

    Rigidbody2D rB;
    /// <summary>
    /// Set through Activate. While false, no input is read and the GameManager is not sent speed or
    /// rotation.
    /// </summary>
    bool active;
    bool lhsEngine;
    bool rhsEngine;

    bool mainEngine;
    /// <summary>
    /// Set by SetMainEngine. While true, the main engine fires every frame without any input, fuel,
    /// controls or damage check.
    /// </summary>
    bool mainEngineOverride;
    /// <summary>
    /// Set by DamageReceiver. It blocks only the player's main-engine key and button, not the
    /// override.
    /// </summary>
    bool mainEngineDamage;

    public bool wrecked;
    public LayerMask lM;

    public GameObject lhsEngineSFXObj;
    public GameObject lhsEnginePSObj;
    ParticleSystem lhsEnginePS;
    public GameObject lhsBodyObj;
    Rigidbody2D lhsEngineRB;
    public GameObject lhsEngineScatterObj;
    ParticleSystem[] lhsEngineScatterPS;

    public GameObject rhsEngineSFXObj;
    public GameObject rhsEnginePSObj;
    ParticleSystem rhsEnginePS;
    public GameObject rhsBodyObj;
    Rigidbody2D rhsEngineRB;
    public GameObject rhsEngineScatterObj;
    ParticleSystem[] rhsEngineScatterPS;

    public GameObject mainEngineSFXObj;
    public GameObject[] mainEngineObj;
    ParticleSystem[] mainEnginePS;
    Rigidbody2D mainEngineRB;

    public GameObject[] door;
    public GameObject doorOpenSFXObj;
    public GameObject doorCloseSFXObj;
    public GameObject[] foot;
    public GameObject footOpenSFXObj;
    public GameObject footCloseSFXObj;

    /// <summary>
    /// Fraction of a full tank. It starts at 1 and Update floors it at 0.
    /// </summary>
    float fuel = 1;
    public float fuelBurn;

    public GameObject landerPositionObj;
    public GameObject landerObj;
    /// <summary>
    /// Camera zoom and offset that Activate pushes to the GameManager.
    /// </summary>
    float viewDist = 120;
    float viewOffset = -30;

    /// <summary>
    /// Caches components once. The scatter arrays are built from the children of each scatter
    /// object, so the FixedUpdate loops and the [0] checks work on those same children.
    /// </summary>
    void Awake()
    {
        if (!demo)
        {
            gameManagerScr = GameObject.Find("GameManager").GetComponent<GameManager>();
        }

        // When a lander is attached and clamping is on, the lander starts hidden, as if stowed on
        // board.
        if (landerObj != null)
        {
            if (useClamping)
            {
                OperateClamps("clamp");
            }
        }

        lhsEngineRB = lhsBodyObj.GetComponent<Rigidbody2D>();
        rhsEngineRB = rhsBodyObj.GetComponent<Rigidbody2D>();

        lhsEnginePS = lhsEnginePSObj.GetComponent<ParticleSystem>();
        rhsEnginePS = rhsEnginePSObj.GetComponent<ParticleSystem>();

        // One particle system per main-engine object, in the same order as mainEngineObj.
        mainEnginePS = new ParticleSystem[mainEngineObj.Length];
        for (int a = 0; a < mainEngineObj.Length; a++)
        {
            mainEnginePS[a] = mainEngineObj[a].GetComponent<ParticleSystem>();
        }
        // mainEngineRB and rB both take this object's own Rigidbody2D. rB supplies the centre of
        // mass and the velocity handed to a released lander.
        mainEngineRB = GetComponent<Rigidbody2D>();

        lhsEngineScatterPS = new ParticleSystem[lhsEngineScatterObj.transform.childCount];
        for (int a = 0; a < lhsEngineScatterObj.transform.childCount; a++)
        {
            lhsEngineScatterPS[a] = lhsEngineScatterObj.transform.GetChild(a).GetComponent<ParticleSystem>();
        }

        rhsEngineScatterPS = new ParticleSystem[rhsEngineScatterObj.transform.childCount];
        for (int a = 0; a < rhsEngineScatterObj.transform.childCount; a++)
        {
            rhsEngineScatterPS[a] = rhsEngineScatterObj.transform.GetChild(a).GetComponent<ParticleSystem>();
        }
        rB = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {        
        // The engine flags are rebuilt from scratch each frame, so a released key stops its
        // engine. FixedUpdate acts on whatever this frame leaves behind.
        lhsEngine = false;
        rhsEngine = false;
        mainEngine = false;

        if(mainEngineOverride) 
        {
            mainEngine = true;
        }

        // Stays false in demo mode, so a demo craft ignores all keys and buttons.
        bool controlsActive = false;

        if (!demo)
        {
            controlsActive = gameManagerScr.controlsActive;
        }

        if (active)
        {
            // A wrecked craft, or locked controls, skips all input including gear and doors. Fuel
            // is reported to the GameManager only on this path.
            if (controlsActive && !wrecked)
            {
                gameManagerScr.fuel = fuel;

                // With an empty tank, no engine, gear or door input is read.
                if (fuel > 0)
                {
                    // The next four checks map A or the left button to the left engine and D or
                    // the right button to the right engine normally, and to the opposite engines
                    // when invertControls is set. With both held, both engines fire either way.
                    if (Input.GetKey("a") || gameManagerScr.lhsBtn)
                    {
                        if (!GameData.gD.invertControls)
                        {
                            lhsEngine = true;
                        }
                    }

                    if (Input.GetKey("d") || gameManagerScr.rhsBtn)
                    {
                        if (!GameData.gD.invertControls)
                        {
                            rhsEngine = true;
                        }
                    }

                    if (Input.GetKey("a") || gameManagerScr.lhsBtn)
                    {
                        if (GameData.gD.invertControls)
                        {
                            rhsEngine = true;
                        }
                    }

                    if (Input.GetKey("d") || gameManagerScr.rhsBtn)
                    {
                        if (GameData.gD.invertControls)
                        {
                            lhsEngine = true;
                        }
                    }

                    if (Input.GetKey("s") || gameManagerScr.mainBtn)
                    {
                        if(!mainEngineDamage)
                        {
                            mainEngine = true;
                        }
                    }

                    // A held key toggles the gear again each time the 4-second cooldown ends, not
                    // every frame. The door key below works the same way.
                    if (Input.GetKey("g") || gameManagerScr.gearBtn)
                    {
                        if (footReady)
                        {
                            OperateFoot(true);
                        }
                    }

                    if (Input.GetKey("h") || gameManagerScr.doorBtn)
                    {
                        if (doorReady)
                        {
                            OperateDoor(true);
                        }
                    }
                }
            }
        }

        // N and M stow and release the lander directly, without the fuel, wreck or controls checks
        // above.
        if (active && landerObj != null && Input.GetKeyDown("n"))
        {
            OperateClamps("clamp");
        }   

        if (active && landerObj != null && Input.GetKeyDown("m"))
        {
            OperateClamps("unclamp");
        }   

        // Cooldowns end here rather than inside OperateFoot or OperateDoor, so readiness returns
        // on the first frame after the timer passes.
        if (!footReady)
        {
            if (Time.time > footTimer)
            {
                footReady = true;
            }
        }

        if (!doorReady)
        {
            if (Time.time > doorTimer)
            {
                doorReady = true;
            }
        }
        // Each side engine burns fuelBurn per second and the main engine burns three times that.
        // With all three firing and fuelBurn 0.01, fuel falls by 0.05 per second, so a full tank
        // lasts 20 seconds. Override firing burns fuel too.
        if (lhsEngine)
        {
            fuel -= fuelBurn * Time.deltaTime;
        }
        if (rhsEngine)
        {
            fuel -= fuelBurn * Time.deltaTime;
        }
        if (mainEngine)
        {
            fuel -= (fuelBurn * 3) * Time.deltaTime;
        }
        if (fuel < 0)
        {
            fuel = 0;
        }
    }

    /// <summary>
    /// Applies the flags set in Update, forces first and then effects. Particles and sound are
    /// started or stopped only when their emitting state differs from the flag, so Play is not
    /// restarted every step.
    /// </summary>
    void FixedUpdate()
    {
        if (lhsEngine)
        {
            // Thrust goes to the left engine body's own Rigidbody2D at the nozzle point, along
            // that body's up axis. Because the force is off-centre, it also produces torque.
            lhsEngineRB.AddForceAtPosition(lhsBodyObj.transform.up * enginePower, lhsEnginePos.position);
        }

        if (lhsEngine)
        {
            // Casts straight back from the nozzle against the layers in lM to find the surface
            // under the exhaust.
            RaycastHit2D hit = Physics2D.Raycast(lhsEnginePos.position, -lhsBodyObj.transform.up, Mathf.Infinity, lM);
            if (hit.collider != null)
            {
                // Dust scale shrinks linearly with height: distance 10 gives (40-10)/30 = 1,
                // distance 25 gives 0.5, and distance 40 gives 0.
                float distance = Vector2.Distance(lhsEnginePos.position, hit.point);

                lhsEngineScatterObj.transform.position = hit.point;

                float size = (40 - distance) / 30;

                for (int a = 0; a < lhsEngineScatterObj.transform.childCount; a++)
                {
                    lhsEngineScatterObj.transform.GetChild(a).transform.localScale = new Vector3(size, size, size);
                }

                // Dust plays below 40 units and stops above 40. At exactly 40 neither branch runs
                // and the dust keeps its current state. The first scatter system stands in for the
                // whole group's emitting state.
                if (distance < 40)
                {
                    if (!lhsEngineScatterPS[0].isEmitting)
                    {
                        for (int a = 0; a < lhsEngineScatterObj.transform.childCount; a++)
                        {
                            lhsEngineScatterPS[a].Play();
                        }
                    }
                }

                if (distance > 40)
                {
                    if (lhsEngineScatterPS[0].isEmitting)
                    {
                        for (int a = 0; a < lhsEngineScatterObj.transform.childCount; a++)
                        {
                            lhsEngineScatterPS[a].Stop();
                        }
                    }
                }
            }
        }
        else
        {
            // Engine off: any dust still emitting is stopped.
            if (lhsEngineScatterPS[0].isEmitting)
            {
                for (int a = 0; a < lhsEngineScatterObj.transform.childCount; a++)
                {
                    lhsEngineScatterPS[a].Stop();
                }
            }
        }

        // The flame particles and the sound object are switched together, and only when the flag
        // and the emitting state disagree.
        if (lhsEngine)
        {
            if (!lhsEnginePS.isEmitting)
            {
                lhsEnginePS.Play();
                lhsEngineSFXObj.SetActive(true);
            }
        }
        else
        {
            if (lhsEnginePS.isEmitting)
            {
                lhsEnginePS.Stop();
                lhsEngineSFXObj.SetActive(false);
            }
        }

        if (rhsEngine)
        {
            // The right engine's thrust is multiplied by engineBias. With engineBias 1 both sides
            // push equally, and other values give the right side proportionally more or less
            // thrust than the left.
            rhsEngineRB.AddForceAtPosition(rhsBodyObj.transform.up * (enginePower * engineBias), rhsEnginePos.position);
        }

        if (rhsEngine)
        {
            // Same ground-dust handling as the left engine, using the right nozzle and the right
            // scatter group.
            RaycastHit2D hit = Physics2D.Raycast(rhsEnginePos.position, -rhsBodyObj.transform.up, Mathf.Infinity, lM);
            if (hit.collider != null)
            {
                float distance = Vector2.Distance(rhsEnginePos.position, hit.point);

                rhsEngineScatterObj.transform.position = hit.point;

                float size = (40 - distance) / 30;

                for (int a = 0; a < rhsEngineScatterObj.transform.childCount; a++)
                {
                    rhsEngineScatterObj.transform.GetChild(a).transform.localScale = new Vector3(size, size, size);
                }

                if (distance < 40)
                {
                    if (!rhsEngineScatterPS[0].isEmitting)
                    {
                        for (int a = 0; a < rhsEngineScatterObj.transform.childCount; a++)
                        {
                            rhsEngineScatterPS[a].Play();
                        }
                    }
                }

                if (distance > 40)
                {
                    if (rhsEngineScatterPS[0].isEmitting)
                    {
                        for (int a = 0; a < rhsEngineScatterObj.transform.childCount; a++)
                        {
                            rhsEngineScatterPS[a].Stop();
                        }
                    }
                }
            }
        }
        else
        {
            if (rhsEngineScatterPS[0].isEmitting)
            {
                for (int a = 0; a < rhsEngineScatterObj.transform.childCount; a++)
                {
                    rhsEngineScatterPS[a].Stop();
                }
            }
        }

        if (rhsEngine)
        {
            if (!rhsEnginePS.isEmitting)
            {
                rhsEnginePS.Play();
                rhsEngineSFXObj.SetActive(true);
            }
        }
        else
        {
            if (rhsEnginePS.isEmitting)
            {
                rhsEnginePS.Stop();
                rhsEngineSFXObj.SetActive(false);
            }
        }
        
        if (mainEngine)
        {
            // The main engine pushes along the craft's right axis with three times enginePower. It
            // is applied at the body's centre of mass, so it adds no torque.
            mainEngineRB.AddForceAtPosition(transform.right * (3 * enginePower), rB.worldCenterOfMass);
        }

        if (mainEngine)
        {
            // mainEnginePS[0] alone decides whether the whole group counts as playing.
            if (!mainEnginePS[0].isEmitting)
            {
                for (int a = 0; a < mainEngineObj.Length; a++)
                {
                    mainEnginePS[a].Play();
                }

                mainEngineSFXObj.SetActive(true);
            }
        }
        else
        {
            if (mainEnginePS[0].isEmitting)
            {
                for (int a = 0; a < mainEngineObj.Length; a++)
                {
                    mainEnginePS[a].Stop();
                }

                mainEngineSFXObj.SetActive(false);
            }
        }

        // Every physics step while active, reports the speed of the right engine body's velocity
        // and the craft's z rotation in degrees, from 0 to 360.
        if (active)
        {
            gameManagerScr.playerSpeed = rhsEngineRB.velocity.magnitude;
            gameManagerScr.playerRot = transform.rotation.eulerAngles.z;
        }
    }

    /// <summary>
    /// Sets player control on or off and pushes the camera zoom and offset for either value.
    /// GameManager is looked up by name here rather than through gameManagerScr, which is null in
    /// demo mode.
    /// </summary>
    void Activate(bool v)
    {
        active = v;
        GameObject.Find("GameManager").GetComponent<GameManager>().playerZoom = viewDist;
        GameObject.Find("GameManager").GetComponent<GameManager>().viewOffset = viewOffset;
    }

    void SetMainEngine (bool v)
    {
        mainEngineOverride = v;
    }

    /// <summary>
    /// Toggles the doors by reversing both slider motors, then starts the doorTime cooldown.
    /// Passing sound as false moves the doors silently, as CheckPointManager does when restoring a
    /// checkpoint. A door without a SliderJoint2D is skipped, but door must still hold at least two
    /// entries.
    /// </summary>
    public void OperateDoor(bool sound)
    {
        Debug.Log("Operate Doors");
        string direction;

        if (doorState == "open")
        {
            direction = "close";
        }
        else
        {
            direction = "open";
        }

        if (direction == "open")
        {
            Debug.Log("open doors");
            doorState = "open";

            // The sound object is switched off first and turned back on only when sound is true,
            // and only if at least one door has a slider joint.
            if (door[0].GetComponent<SliderJoint2D>() || door[1].GetComponent<SliderJoint2D>())
            {
                doorOpenSFXObj.SetActive(false);
                if (sound)
                {
                    doorOpenSFXObj.SetActive(true);
                }
            }
            if (door[0].GetComponent<SliderJoint2D>())
            {
                // JointMotor2D is a struct, so the copy is edited and written back. Limits are
                // turned off, the old motor is reassigned and limits are turned back on before the
                // new speed is set.
                JointMotor2D jm2d = door[0].GetComponent<SliderJoint2D>().motor;
                door[0].GetComponent<SliderJoint2D>().useLimits = false;
                door[0].GetComponent<SliderJoint2D>().motor = jm2d;
                door[0].GetComponent<SliderJoint2D>().useLimits = true;
                jm2d.motorSpeed = doorSpeed;
                door[0].GetComponent<SliderJoint2D>().motor = jm2d;
            }

            if (door[1].GetComponent<SliderJoint2D>())
            {
                JointMotor2D jm2d = door[1].GetComponent<SliderJoint2D>().motor;
                door[1].GetComponent<SliderJoint2D>().useLimits = false;
                door[1].GetComponent<SliderJoint2D>().motor = jm2d;
                door[1].GetComponent<SliderJoint2D>().useLimits = true;
                jm2d.motorSpeed = doorSpeed;
                door[1].GetComponent<SliderJoint2D>().motor = jm2d;
            }
        }
        else
        {
            Debug.Log("close doors");
            doorState = "close";

            if (door[0].GetComponent<SliderJoint2D>() || door[1].GetComponent<SliderJoint2D>())
            {
                doorCloseSFXObj.SetActive(false);
                if (sound)
                {
                    doorCloseSFXObj.SetActive(true);
                }
            }
            if (door[0].GetComponent<SliderJoint2D>())
            {
                JointMotor2D jm2d = door[0].GetComponent<SliderJoint2D>().motor;
                door[0].GetComponent<SliderJoint2D>().useLimits = false;
                door[0].GetComponent<SliderJoint2D>().motor = jm2d;
                door[0].GetComponent<SliderJoint2D>().useLimits = true;
                jm2d.motorSpeed = -doorSpeed;
                door[0].GetComponent<SliderJoint2D>().motor = jm2d;
            }

            if (door[1].GetComponent<SliderJoint2D>())
            {
                JointMotor2D jm2d = door[1].GetComponent<SliderJoint2D>().motor;
                door[1].GetComponent<SliderJoint2D>().useLimits = false;
                door[1].GetComponent<SliderJoint2D>().motor = jm2d;
                door[1].GetComponent<SliderJoint2D>().useLimits = true;
                jm2d.motorSpeed = -doorSpeed;
                door[1].GetComponent<SliderJoint2D>().motor = jm2d;
            }
        }

        // The cooldown starts on every toggle, including silent ones made from code.
        doorTimer = Time.time + doorTime;
        doorReady = false;
    }

    /// <summary>
    /// Same toggle as OperateDoor, applied to the landing feet with footSpeed and the footTime
    /// cooldown.
    /// </summary>
    public void OperateFoot(bool sound)
    {
        string direction;

        if (footState == "open")
        {
            direction = "close";
        }
        else
        {
            direction = "open";
        }

        if (direction == "open")
        {
            Debug.Log("feet down");
            footState = "open";

            if (foot[0].GetComponent<SliderJoint2D>() || foot[1].GetComponent<SliderJoint2D>())
            {
                footOpenSFXObj.SetActive(false);
                if (sound)
                {
                    footOpenSFXObj.SetActive(true);
                }
            }

            if (foot[0].GetComponent<SliderJoint2D>())
            {
                JointMotor2D jm2d = foot[0].GetComponent<SliderJoint2D>().motor;
                foot[0].GetComponent<SliderJoint2D>().useLimits = false;
                foot[0].GetComponent<SliderJoint2D>().motor = jm2d;
                foot[0].GetComponent<SliderJoint2D>().useLimits = true;
                jm2d.motorSpeed = footSpeed;
                foot[0].GetComponent<SliderJoint2D>().motor = jm2d;
            }

            if (foot[1].GetComponent<SliderJoint2D>())
            {
                JointMotor2D jm2d = foot[1].GetComponent<SliderJoint2D>().motor;
                foot[1].GetComponent<SliderJoint2D>().useLimits = false;
                foot[1].GetComponent<SliderJoint2D>().motor = jm2d;
                foot[1].GetComponent<SliderJoint2D>().useLimits = true;
                jm2d.motorSpeed = footSpeed;
                foot[1].GetComponent<SliderJoint2D>().motor = jm2d;
            }
        }
        else
        {
            Debug.Log("feet up");
            footState = "close";

            if (foot[0].GetComponent<SliderJoint2D>() || foot[1].GetComponent<SliderJoint2D>())
            {
                footCloseSFXObj.SetActive(false);
                if (sound)
                {
                    footCloseSFXObj.SetActive(true);
                }
            }

            if (foot[0].GetComponent<SliderJoint2D>())
            {
                JointMotor2D jm2d = foot[0].GetComponent<SliderJoint2D>().motor;
                foot[0].GetComponent<SliderJoint2D>().useLimits = false;
                foot[0].GetComponent<SliderJoint2D>().motor = jm2d;
                foot[0].GetComponent<SliderJoint2D>().useLimits = true;
                jm2d.motorSpeed = -footSpeed;
                foot[0].GetComponent<SliderJoint2D>().motor = jm2d;
            }

            if (foot[1].GetComponent<SliderJoint2D>())
            {
                JointMotor2D jm2d = foot[1].GetComponent<SliderJoint2D>().motor;
                foot[1].GetComponent<SliderJoint2D>().useLimits = false;
                foot[1].GetComponent<SliderJoint2D>().motor = jm2d;
                foot[1].GetComponent<SliderJoint2D>().useLimits = true;
                jm2d.motorSpeed = -footSpeed;
                foot[1].GetComponent<SliderJoint2D>().motor = jm2d;
            }
        }

        footTimer = Time.time + footTime;
        footReady = false;
    }

    /// <summary>
    /// Any string other than "unclamp" stows the lander by deactivating it. Unclamping places the
    /// lander at landerPositionObj with the carrier's rotation, and copies linear and angular
    /// velocity so it leaves moving with the carrier rather than from rest.
    /// </summary>
    public void OperateClamps(string v)
    {
        if (v == "unclamp")
        {
            landerObj.transform.rotation = transform.rotation;
            landerObj.transform.position = landerPositionObj.transform.position;
            landerObj.SetActive(true);
            landerObj.GetComponent<Rigidbody2D>().velocity = rB.velocity;
            landerObj.GetComponent<Rigidbody2D>().angularVelocity = rB.angularVelocity;
        }
        else
        {
            landerObj.SetActive(false);
        }
    }

    /// <summary>
    /// Every damage message marks the GameManager as damaged. "mainEngine" then disables the
    /// main-engine key, "body" wrecks the craft, and any other string does only the first step.
    /// </summary>
    public void DamageReceiver(string v)
    {
        gameManagerScr.damaged = true;

        if (v == "mainEngine")
        {
            mainEngineDamage = true;
        }
        if (v == "body")
        {
            gameManagerScr.wrecked = true;
            wrecked = true;
        }
    }
}
