/*
 * Drives one player vehicle. Update turns keyboard or on-screen button input into at most one of
 * main engine, left thruster or right thruster, burns fuel for it and handles the delayed wreck.
 * FixedUpdate applies the matching force or torque and starts or stops particles and sounds when
 * their state changes. GameManager picks the live vehicle through Activate and gets its fuel,
 * speed, rotation and wreck state through public fields. Hinge children report broken joints to
 * DamageReceiver, which stops propulsion and starts a 4-second countdown to the explosion.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class Lander : MonoBehaviour
{

    GameManager gameManagerScr;
    /// <summary>
    /// Camera zoom passed to the GameManager when this vehicle is activated.
    /// </summary>
    float viewDist = 50;

    /// <summary>
    /// In demo mode no GameManager is looked up and controlsActive stays false, so input is
    /// ignored.
    /// </summary>
    public bool demo;

    public Transform mainEnginePos;

    Rigidbody2D rB;

    /// <summary>
    /// Set through Activate. Only the active vehicle reads input and reports speed and rotation.
    /// </summary>
    bool active;

    bool lhsThruster;
    bool mainEngine;
    bool rhsThruster;

    bool mainEngineDamage = false;
    bool thrusterDamage = false;
    public LayerMask lM;

    public GameObject engineSFXObj;
    public GameObject enginePSObj;
    ParticleSystem enginePS;
    public GameObject engineScatterObj;
    ParticleSystem[] engineScatterPS;
    public GameObject thrusterSFXObj;
    public GameObject[] lhsThrusterPSObj;
    ParticleSystem[] lhsThrusterPS;
    public GameObject[] rhsThrusterPSObj;
    ParticleSystem[] rhsThrusterPS;
    public GameObject bodyObj;
    public GameObject explodeObj;

    public float enginePower;
    float viewOffset;
    public float fuelBurn;
    float fuel = 1;
    bool wrecked;
    float wreckedTimer;
    AudioSource emergencySFX;

    // Use this for initialization
    void Start()
    {
        if (!demo)
        {
            gameManagerScr = GameObject.Find("GameManager").GetComponent<GameManager>();
        }
        rB = GetComponent<Rigidbody2D>();

        emergencySFX = GetComponent<AudioSource>();
        enginePS = enginePSObj.GetComponent<ParticleSystem>();
        lhsThrusterPS = new ParticleSystem[lhsThrusterPSObj.Length];
        for (int i = 0; i < lhsThrusterPSObj.Length; i++)
        {
            lhsThrusterPS[i] = lhsThrusterPSObj[i].GetComponent<ParticleSystem>();
        }
        rhsThrusterPS = new ParticleSystem[rhsThrusterPSObj.Length];
        for (int i = 0; i < rhsThrusterPSObj.Length; i++)
        {
            rhsThrusterPS[i] = rhsThrusterPSObj[i].GetComponent<ParticleSystem>();
        }

        engineScatterPS = new ParticleSystem[engineScatterObj.transform.childCount];
        for (int i = 0; i < engineScatterObj.transform.childCount; i++)
        {
            engineScatterPS[i] = engineScatterObj.transform.GetChild(i).GetComponent<ParticleSystem>();
        }
    }

    // Update is called once per frame
    void Update()
    {

        // The flags are rebuilt every frame, so thrust stops as soon as input does.
        lhsThruster = false;
        mainEngine = false;
        rhsThruster = false;
        bool controlsActive = false;

        if (!demo)
        {
            controlsActive = gameManagerScr.controlsActive;
        }

        if (active == true)
        {
            if (controlsActive)
            {
                // The GameManager gets this vehicle's fuel before this frame's burn is taken off.
                gameManagerScr.fuel = fuel;

                if (fuel > 0)
                {
                    // The if/else chain fires only one unit per frame. Both buttons or S fire the
                    // main engine. With inverted controls, A or the left button fires the right
                    // thruster, and D or the right button the left one.
                    if (Input.GetKey("s") || (gameManagerScr.lhsBtn && gameManagerScr.rhsBtn))
                    {
                        mainEngine = true;
                    }
                    else if ((Input.GetKey("a") || gameManagerScr.lhsBtn) && GameData.gD.invertControls == false)
                    {
                        lhsThruster = true;
                    }
                    else if ((Input.GetKey("d") || gameManagerScr.rhsBtn) && GameData.gD.invertControls == false)
                    {
                        rhsThruster = true;
                    }
                    else if ((Input.GetKey("a") || gameManagerScr.lhsBtn) && GameData.gD.invertControls == true)
                    {
                        rhsThruster = true;
                    }
                    else if ((Input.GetKey("d") || gameManagerScr.rhsBtn) && GameData.gD.invertControls == true)
                    {
                        lhsThruster = true;
                    }

                    // DamageReceiver sets wrecked for either damage kind, so after any damage all
                    // propulsion stays off.
                    if (mainEngineDamage || wrecked)
                    {
                        mainEngine = false;
                    }
                    if (thrusterDamage || wrecked)
                    {
                        lhsThruster = false;
                        rhsThruster = false;
                    }
                }
            }
        }

        if (lhsThruster == true)
        {
            // Thrusters burn a tenth of fuelBurn per second and the main engine all of it. With
            // fuelBurn 0.05, two seconds on the main engine take fuel from 1 to 0.9.
            fuel -= fuelBurn * 0.1f * Time.deltaTime;
        }
        if (rhsThruster == true)
        {
            fuel -= fuelBurn * 0.1f * Time.deltaTime;
        }
        if (mainEngine == true)
        {
            fuel -= fuelBurn * 1f * Time.deltaTime;
        }

        // Clamped so the GameManager sees exactly 0, which ends a level.
        if (fuel < 0)
        {
            fuel = 0;
        }

        if (wrecked == true)
        {
            // After the 4-second delay set in DamageReceiver, the body is swapped for the
            // explosion. The GameManager is then told on every frame from here on.
            if (Time.time > wreckedTimer)
            {
                bodyObj.SetActive(false);
                explodeObj.SetActive(true);
                gameManagerScr.wrecked = true;
            }
        }
    }

    void FixedUpdate()
    {
        if (lhsThruster == true)
        {
            // Negative torque turns clockwise in Unity 2D, and positive torque counterclockwise.
            rB.AddTorque(-enginePower);
        }

        if (mainEngine == true)
        {
            // The force acts at the engine point rather than the centre of mass, so an offset
            // engine also adds torque.
            rB.AddForceAtPosition(transform.up * enginePower, mainEnginePos.position);
        }

        if (rhsThruster == true)
        {
            rB.AddTorque(enginePower);
        }

        if (mainEngine == true)
        {
            // Casts straight down from the engine along its own axis, hitting only layers in lM,
            // to place the dust effect on the ground.
            RaycastHit2D hitCast = Physics2D.Raycast(mainEnginePos.position, -mainEnginePos.transform.up, Mathf.Infinity, lM);
            if (hitCast.collider != null)
            {
                var distance = Vector2.Distance(mainEnginePos.position, hitCast.point);

                engineScatterObj.transform.position = hitCast.point;

                // The scatter shrinks with height: at 5 units the scale is 0.75, at 20 it is 0.
                // Emission stops beyond 20, and exactly 20 leaves it as it was.
                float scale = (20 - distance) / 20;

                for (int i = 0; i < engineScatterObj.transform.childCount; i++)
                {
                    engineScatterObj.transform.GetChild(i).transform.localScale = new Vector3(scale, scale, scale);
                }

                if (distance < 20)
                {
                    // The first scatter system stands in for all of them when checking whether
                    // they already emit.
                    if (engineScatterPS[0].isEmitting == false)
                    {
                        for (int i = 0; i < engineScatterObj.transform.childCount; i++)
                        {
                            engineScatterPS[i].Play();
                        }
                    }
                }
                if (distance > 20)
                {
                    if (engineScatterPS[0].isEmitting == true)
                    {
                        for (int i = 0; i < engineScatterObj.transform.childCount; i++)
                        {
                            engineScatterPS[i].Stop();
                        }
                    }
                }
            }
        }
        else
        {
            if (engineScatterPS[0].isEmitting == true)
            {
                for (int i = 0; i < engineScatterObj.transform.childCount; i++)
                {
                    engineScatterPS[i].Stop();
                }
            }
        }

        // Play and Stop are called only on a change of state, so the effects are not restarted
        // each step.
        if ((mainEngine == true) && (enginePS.isEmitting == false))
        {
            enginePS.Play();
            engineSFXObj.SetActive(true);
        }
        else if ((mainEngine == false) && (enginePS.isEmitting == true))
        {
            enginePS.Stop();
            engineSFXObj.SetActive(false);
        }

        if ((lhsThruster == true) && (lhsThrusterPS[0].isEmitting == false))
        {
            for (int i = 0; i < lhsThrusterPSObj.Length; i++)
            {
                lhsThrusterPS[i].Play();
            }
            thrusterSFXObj.SetActive(true);
        }
        else if ((lhsThruster == false) && (lhsThrusterPS[0].isEmitting == true))
        {
            for (int i = 0; i < lhsThrusterPSObj.Length; i++)
            {
                lhsThrusterPS[i].Stop();
            }
            thrusterSFXObj.SetActive(false);
        }

        if ((rhsThruster == true) && (rhsThrusterPS[0].isEmitting == false))
        {
            for (int i = 0; i < rhsThrusterPSObj.Length; i++)
            {
                rhsThrusterPS[i].Play();
            }
            thrusterSFXObj.SetActive(true);
        }
        else if ((rhsThruster == false) && (rhsThrusterPS[0].isEmitting == true))
        {
            for (int i = 0; i < rhsThrusterPSObj.Length; i++)
            {
                rhsThrusterPS[i].Stop();
            }
            // The thruster sound is shared, so stopping the right side leaves it on if the left is
            // still firing.
            thrusterSFXObj.SetActive(lhsThruster);
        }

        if (active == true)
        {
            gameManagerScr.playerSpeed = rB.velocity.magnitude;
            gameManagerScr.playerRot = transform.rotation.eulerAngles.z;
        }
    }

    /// <summary>
    /// Called through SendMessage by GameManager.PlayerChange. It also hands this vehicle's zoom
    /// and view offset to the GameManager.
    /// </summary>
    void Activate(bool v)
    {
        active = v;

        GameObject.Find("GameManager").GetComponent<GameManager>().playerZoom = viewDist;
        GameObject.Find("GameManager").GetComponent<GameManager>().viewOffset = viewOffset;
    }

    public void DamageReceiver(string v)
    {
        // Any reported break marks the GameManager as damaged, even a type that sets neither flag.
        gameManagerScr.damaged = true;

        if (v == "mainEngine")
        {
            mainEngineDamage = true;
        }
        if (v == "thruster")
        {
            thrusterDamage = true;
        }

        if (mainEngineDamage == true || thrusterDamage == true)
        {
            // Only the first damage starts the alarm and sets the timer, so later breaks do not
            // delay the explosion.
            if (wrecked == false)
            {
                StartCoroutine(Emergency());
                wreckedTimer = Time.time + 4;
            }
            wrecked = true;
        }
    }

    IEnumerator Emergency()
    {
        // The alarm sounds half a second after the first damage.
        yield return new WaitForSeconds(0.5f);
        emergencySFX.Play();
    }
}
