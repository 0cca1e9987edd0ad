/*
 * Flies a two-engine carrier. Update turns held keys or on-screen buttons into one firing flag per
 * side, burns fuel and runs the cooldowns for the doors and landing gear. FixedUpdate reads those
 * flags to push each side's rigidbody at its engine point and to drive the flame, sound and
 * ground-dust effects. The flags are cleared at the start of every Update, so an engine fires only
 * while its input is held and fuel remains. Doors and feet toggle by turning joint motors in
 * opposite directions, and each toggle then blocks the next one for a set time. Fuel, speed and
 * tilt go to the shared GameManager, and a hit on the body marks the carrier wrecked, which ends
 * all input.
 */
using UnityEngine;

public class CargoCarrier : MonoBehaviour
{
	private GameManager gameManagerScr;
	public bool demo;
	public Transform lhsEnginePos;
	public Transform rhsEnginePos;
	private bool active;
	private bool lhsEngine;
	private bool rhsEngine;
	/// <summary>
	/// Holds only "open" or "close". Starting at "close" means the first OperateDoor call opens the
	/// doors.
	/// </summary>
	private string doorState = "close";
	private bool doorReady = true;
	private float doorSpeed = 10;
	private float doorTime = 4;
	/// <summary>
	/// Starts at "open", so the first OperateFoot call raises the feet.
	/// </summary>
	private string footState = "open";
	private bool footReady = true;
	private float footSpeed = 0.5f;
	private float footTime = 4;
	public bool wrecked;
	public float enginePower;
	public LayerMask lM;
	private float viewDist = 60;
	private float viewOffset;
	/// <summary>
	/// Runs from 1 (full) down to 0. Each firing engine takes fuelBurn per second from it.
	/// </summary>
	private float fuel = 1;
	public float fuelBurn;
	public GameObject lhsEngineSFXObj;
	public GameObject lhsEnginePSObj;
	private ParticleSystem lhsEnginePS;
	public GameObject lhsBodyObj;
	private Rigidbody2D lhsEngineRB;
	public GameObject lhsEngineScatterObj;
	private ParticleSystem[] lhsEngineScatterPS;
	public GameObject rhsEngineSFXObj;
	public GameObject rhsEnginePSObj;
	private ParticleSystem rhsEnginePS;
	public GameObject rhsBodyObj;
	private Rigidbody2D rhsEngineRB;
	public GameObject rhsEngineScatterObj;
	private ParticleSystem[] rhsEngineScatterPS;
	public GameObject[] door;
	public GameObject doorOpenSFXObj;
	public GameObject doorCloseSFXObj;
	private float doorTimer;
	public GameObject[] foot;
	public GameObject footOpenSFXObj;
	public GameObject footCloseSFXObj;
	private float footTimer;

	void Awake()
	{
		// In demo mode no GameManager is looked up, so controlsActive stays false and no input is
		// ever read.
		if (!demo)
		{
			gameManagerScr = GameObject.Find("GameManager").GetComponent<GameManager>();
		}
		lhsEngineRB = lhsBodyObj.GetComponent<Rigidbody2D>();
		rhsEngineRB = rhsBodyObj.GetComponent<Rigidbody2D>();
		lhsEnginePS = lhsEnginePSObj.GetComponent<ParticleSystem>();
		rhsEnginePS = rhsEnginePSObj.GetComponent<ParticleSystem>();
		// Each scatter array is sized to its holder's child count, and each child is expected to
		// carry a ParticleSystem. FixedUpdate reads element 0 as the emitting state of the whole
		// group, so each holder needs at least one child.
		lhsEngineScatterPS = new ParticleSystem[lhsEngineScatterObj.transform.childCount];
		for (int i = 0; i < lhsEngineScatterObj.transform.childCount; i++)
		{
			lhsEngineScatterPS[i] = lhsEngineScatterObj.transform.GetChild(i).GetComponent<ParticleSystem>();
		}
		rhsEngineScatterPS = new ParticleSystem[rhsEngineScatterObj.transform.childCount];
		for (int i = 0; i < rhsEngineScatterObj.transform.childCount; i++)
		{
			rhsEngineScatterPS[i] = rhsEngineScatterObj.transform.GetChild(i).GetComponent<ParticleSystem>();
		}
	}

	void Update()
	{
		// Clearing both flags every frame means an engine stops the moment its input is released,
		// when fuel reaches 0, or when the carrier is wrecked.
		lhsEngine = false;
		rhsEngine = false;
		bool controlsActive = false;
		if (!demo) { controlsActive = gameManagerScr.controlsActive; }
		if (active)
		{
			if (controlsActive && !wrecked)
			{
				// The GameManager receives fuel before this frame's burn, so the value it shows
				// trails by one frame.
				gameManagerScr.fuel = fuel;
				if (fuel > 0)
				{
					// Without inversion, A or the left button fires the left engine and D fires
					// the right. The blocks below swap the two when invertControls is set.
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
					// GetKey is true for as long as the key is held. Holding G therefore toggles
					// the gear again each time the footTime cooldown (4 s) runs out.
					if (Input.GetKey("g") || gameManagerScr.gearBtn)
					{
						if (footReady)
						{
							OperateFoot();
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
		// Both engines burn separately. With fuelBurn 0.05, firing both uses 0.1 per second, so a
		// full tank lasts 10 s.
		if (lhsEngine)
		{
			fuel = fuel - fuelBurn * Time.deltaTime;
		}
		if (rhsEngine)
		{
			fuel = fuel - fuelBurn * Time.deltaTime;
		}
		// Fuel is clamped at 0, so the fuel > 0 check above shuts off input on the next frame.
		if (fuel < 0)
		{
			fuel = 0;
		}
	}

	void FixedUpdate()
	{
		// The flags set in Update are applied on every physics step until the next Update changes
		// them. Pushing at the engine point rather than the centre of mass also turns the body.
		if (lhsEngine)
		{
			lhsEngineRB.AddForceAtPosition(lhsBodyObj.transform.up * enginePower, lhsEnginePos.position);
		}
		if (lhsEngine)
		{
			// A ray cast straight down from the engine along the body's own down direction,
			// against layers lM, finds the ground that the dust is placed on.
			RaycastHit2D hit = Physics2D.Raycast(lhsEnginePos.position, -lhsBodyObj.transform.up, Mathf.Infinity, lM);
			if (hit.collider != null)
			{
				float dist = Vector2.Distance(lhsEnginePos.position, hit.point);
				lhsEngineScatterObj.transform.position = hit.point;
				// The dust grows as the ground gets closer. At a distance of 10, s = 1; at 25, s =
				// 0.5; at 40, s = 0.
				float s = (40 - dist) / 30;
				for (int i = 0; i < lhsEngineScatterObj.transform.childCount; i++)
				{
					lhsEngineScatterObj.transform.GetChild(i).transform.localScale = new Vector3(s, s, s);
				}
				// Dust starts below 40 units and stops above 40. At exactly 40 neither branch
				// runs, and if the ray hits nothing the dust keeps its last state.
				if (dist < 40 && !lhsEngineScatterPS[0].isEmitting)
				{
					for (int i = 0; i < lhsEngineScatterObj.transform.childCount; i++)
					{
						lhsEngineScatterPS[i].Play();
					}
				}
				if (dist > 40 && lhsEngineScatterPS[0].isEmitting)
				{
					for (int i = 0; i < lhsEngineScatterObj.transform.childCount; i++)
					{
						lhsEngineScatterPS[i].Stop();
					}
				}
			}
		}
		else
		{
			if (lhsEngineScatterPS[0].isEmitting)
			{
				for (int i = 0; i < lhsEngineScatterObj.transform.childCount; i++)
				{
					lhsEngineScatterPS[i].Stop();
				}
			}
		}
		// The flame and its sound object are started or stopped together, and only when the flag
		// and the emitting state disagree, so Play is not called again on every step.
		if (lhsEngine && !lhsEnginePS.isEmitting)
		{
			lhsEnginePS.Play();
			lhsEngineSFXObj.SetActive(true);
		}
		else
		{
			if (!lhsEngine && lhsEnginePS.isEmitting)
			{
				lhsEnginePS.Stop();
				lhsEngineSFXObj.SetActive(false);
			}
		}
		if (rhsEngine)
		{
			rhsEngineRB.AddForceAtPosition(rhsBodyObj.transform.up * enginePower, rhsEnginePos.position);
		}
		if (rhsEngine)
		{
			RaycastHit2D hit = Physics2D.Raycast(rhsEnginePos.position, -rhsBodyObj.transform.up, Mathf.Infinity, lM);
			if (hit.collider != null)
			{
				float dist = Vector2.Distance(rhsEnginePos.position, hit.point);
				rhsEngineScatterObj.transform.position = hit.point;
				float s = (40 - dist) / 30;
				for (int i = 0; i < rhsEngineScatterObj.transform.childCount; i++)
				{
					rhsEngineScatterObj.transform.GetChild(i).transform.localScale = new Vector3(s, s, s);
				}
				if (dist < 40 && !rhsEngineScatterPS[0].isEmitting)
				{
					for (int i = 0; i < rhsEngineScatterObj.transform.childCount; i++)
					{
						rhsEngineScatterPS[i].Play();
					}
				}
				if (dist > 40 && rhsEngineScatterPS[0].isEmitting)
				{
					for (int i = 0; i < rhsEngineScatterObj.transform.childCount; i++)
					{
						rhsEngineScatterPS[i].Stop();
					}
				}
			}
		}
		else
		{
			if (rhsEngineScatterPS[0].isEmitting)
			{
				for (int i = 0; i < rhsEngineScatterObj.transform.childCount; i++)
				{
					rhsEngineScatterPS[i].Stop();
				}
			}
		}
		if (rhsEngine && !rhsEnginePS.isEmitting)
		{
			rhsEnginePS.Play();
			rhsEngineSFXObj.SetActive(true);
		}
		else
		{
			if (!rhsEngine && rhsEnginePS.isEmitting)
			{
				rhsEnginePS.Stop();
				rhsEngineSFXObj.SetActive(false);
			}
		}
		if (active)
		{
			// Speed is taken from the right body's rigidbody. Tilt is this transform's z angle,
			// which runs from 0 to 360.
			gameManagerScr.playerSpeed = rhsEngineRB.velocity.magnitude;
			gameManagerScr.playerRot = transform.rotation.eulerAngles.z;
		}
	}

	/// <summary>
	/// Sets whether this carrier takes input and reports to the GameManager, and passes it this
	/// carrier's zoom (60) and view offset (0).
	/// </summary>
	void Activate(bool v)
	{
		active = v;
		GameObject.Find("GameManager").GetComponent<GameManager>().playerZoom = viewDist;
		GameObject.Find("GameManager").GetComponent<GameManager>().viewOffset = viewOffset;
	}

	public void OperateDoor(bool sound)
	{
		string newState = "close";
		if (doorState == "open")
		{
			newState = "close";
		}
		else
		{
			newState = "open";
		}
		if (newState == "open")
		{
			Debug.Log("open doors");
			doorState = "open";
			// The sound object is turned off and then on so that it is enabled again even while it
			// is still active. Passing sound = false leaves it off.
			if (door[0].GetComponent<HingeJoint2D>() || door[1].GetComponent<HingeJoint2D>())
			{
				doorOpenSFXObj.SetActive(false);
				if (sound)
				{
					doorOpenSFXObj.SetActive(true);
				}
			}
			// The door array needs at least two entries. Doors without a HingeJoint2D are skipped.
			if (door[0].GetComponent<HingeJoint2D>())
			{
				JointMotor2D motor = door[0].GetComponent<HingeJoint2D>().motor;
				door[0].GetComponent<HingeJoint2D>().useLimits = false;
				door[0].GetComponent<HingeJoint2D>().motor = motor;
				door[0].GetComponent<HingeJoint2D>().useLimits = true;
				// When opening, the two doors turn in opposite directions with a torque of 100.
				// When closing, the directions are reversed and the torque is 3000.
				motor.motorSpeed = -doorSpeed;
				motor.maxMotorTorque = 100;
				door[0].GetComponent<HingeJoint2D>().motor = motor;
			}
			if (door[1].GetComponent<HingeJoint2D>())
			{
				JointMotor2D motor = door[1].GetComponent<HingeJoint2D>().motor;
				door[1].GetComponent<HingeJoint2D>().useLimits = false;
				door[1].GetComponent<HingeJoint2D>().motor = motor;
				door[1].GetComponent<HingeJoint2D>().useLimits = true;
				motor.motorSpeed = doorSpeed;
				motor.maxMotorTorque = 100;
				door[1].GetComponent<HingeJoint2D>().motor = motor;
			}
		}
		else
		{
			Debug.Log("close doors");
			doorState = "close";
			if (door[0].GetComponent<HingeJoint2D>() || door[1].GetComponent<HingeJoint2D>())
			{
				doorCloseSFXObj.SetActive(false);
				if (sound)
				{
					doorCloseSFXObj.SetActive(true);
				}
			}
			if (door[0].GetComponent<HingeJoint2D>())
			{
				JointMotor2D motor = door[0].GetComponent<HingeJoint2D>().motor;
				door[0].GetComponent<HingeJoint2D>().useLimits = false;
				door[0].GetComponent<HingeJoint2D>().motor = motor;
				door[0].GetComponent<HingeJoint2D>().useLimits = true;
				motor.motorSpeed = doorSpeed;
				motor.maxMotorTorque = 3000;
				door[0].GetComponent<HingeJoint2D>().motor = motor;
			}
			if (door[1].GetComponent<HingeJoint2D>())
			{
				JointMotor2D motor = door[1].GetComponent<HingeJoint2D>().motor;
				door[1].GetComponent<HingeJoint2D>().useLimits = false;
				door[1].GetComponent<HingeJoint2D>().motor = motor;
				door[1].GetComponent<HingeJoint2D>().useLimits = true;
				motor.motorSpeed = -doorSpeed;
				motor.maxMotorTorque = 3000;
				door[1].GetComponent<HingeJoint2D>().motor = motor;
			}
		}
		// From now until doorTimer, doorReady stays false and Update ignores the door input.
		doorTimer = Time.time + doorTime;
		doorReady = false;
	}

	public void OperateFoot()
	{
		string newState = "close";
		if (footState == "open")
		{
			newState = "close";
		}
		else
		{
			newState = "open";
		}
		if (newState == "open")
		{
			Debug.Log("feet down");
			footState = "open";
			// Unlike OperateDoor, the foot sound always plays, because there is no sound
			// parameter.
			if (foot[0].GetComponent<SliderJoint2D>() || foot[1].GetComponent<SliderJoint2D>())
			{
				footOpenSFXObj.SetActive(false);
				footOpenSFXObj.SetActive(true);
			}
			if (foot[0].GetComponent<SliderJoint2D>())
			{
				JointMotor2D motor = foot[0].GetComponent<SliderJoint2D>().motor;
				foot[0].GetComponent<SliderJoint2D>().useLimits = false;
				foot[0].GetComponent<SliderJoint2D>().motor = motor;
				foot[0].GetComponent<SliderJoint2D>().useLimits = true;
				// Both feet slide the same way: +footSpeed lowers them and -footSpeed raises them.
				// maxMotorForce keeps whatever the joint already had.
				motor.motorSpeed = footSpeed;
				foot[0].GetComponent<SliderJoint2D>().motor = motor;
			}
			if (foot[1].GetComponent<SliderJoint2D>())
			{
				JointMotor2D motor = foot[1].GetComponent<SliderJoint2D>().motor;
				foot[1].GetComponent<SliderJoint2D>().useLimits = false;
				foot[1].GetComponent<SliderJoint2D>().motor = motor;
				foot[1].GetComponent<SliderJoint2D>().useLimits = true;
				motor.motorSpeed = footSpeed;
				foot[1].GetComponent<SliderJoint2D>().motor = motor;
			}
		}
		else
		{
			Debug.Log("feet up");
			footState = "close";
			if (foot[0].GetComponent<SliderJoint2D>() || foot[1].GetComponent<SliderJoint2D>())
			{
				footCloseSFXObj.SetActive(false);
				footCloseSFXObj.SetActive(true);
			}
			if (foot[0].GetComponent<SliderJoint2D>())
			{
				JointMotor2D motor = foot[0].GetComponent<SliderJoint2D>().motor;
				foot[0].GetComponent<SliderJoint2D>().useLimits = false;
				foot[0].GetComponent<SliderJoint2D>().motor = motor;
				foot[0].GetComponent<SliderJoint2D>().useLimits = true;
				motor.motorSpeed = -footSpeed;
				foot[0].GetComponent<SliderJoint2D>().motor = motor;
			}
			if (foot[1].GetComponent<SliderJoint2D>())
			{
				JointMotor2D motor = foot[1].GetComponent<SliderJoint2D>().motor;
				foot[1].GetComponent<SliderJoint2D>().useLimits = false;
				foot[1].GetComponent<SliderJoint2D>().motor = motor;
				foot[1].GetComponent<SliderJoint2D>().useLimits = true;
				motor.motorSpeed = -footSpeed;
				foot[1].GetComponent<SliderJoint2D>().motor = motor;
			}
		}
		footTimer = Time.time + footTime;
		footReady = false;
	}

	/// <summary>
	/// Only the string "body" wrecks the carrier, and any other part name is ignored. Both the
	/// local flag and the GameManager's flag are set, and the local one stops all input in Update.
	/// </summary>
	public void DamageReceiver(string v)
	{
		if (v == "body")
		{
			gameManagerScr.wrecked = true;
			wrecked = true;
		}
	}
}
