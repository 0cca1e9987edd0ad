/*
 * Ramps a slider joint's motor toward a target speed, and can also swing a hinged door depending
 * on how far the slider has travelled. Operate sets the target: "up" gives −speed, "down" gives
 * +speed, and any other string is ignored. The motor settings are held in cached copies that are
 * changed and then reassigned to the joint, because JointMotor2D is a value type.
 */
using UnityEngine;

public class ElevatorController : MonoBehaviour
{

    public float speed;
    public float speedCurrent;
    public float speedDest;

    public GameObject elevatorObj;
    SliderJoint2D elevatorJoint;
    JointMotor2D elevatorJointMotor;

    public float doorSpeed;

    public GameObject elevatorDoorObj;
    HingeJoint2D elevatorDoorJoint;
    JointMotor2D elevatorDoorJointMotor;

    void Start()
    {
        elevatorJoint = elevatorObj.GetComponent<SliderJoint2D>();
        elevatorJointMotor = elevatorJoint.motor;

        if(elevatorDoorObj)
        {
            elevatorDoorJoint = elevatorDoorObj.GetComponent<HingeJoint2D>();
            elevatorDoorJointMotor = elevatorDoorJoint.motor;
        }
    }

    void Update ()
    {


        if(speedCurrent != speedDest)
        {

            // A full reversal restarts from zero instead of ramping through it. With speed 3,
            // current −3 and target 3, current becomes 0 and then climbs 1 per second, reaching 3
            // after 3 s rather than 6.
            if ((speedCurrent == -speed)&&(speedDest == speed))
            {
                speedCurrent = 0.0f;
            }

            if ((speedCurrent == speed) && (speedDest == -speed))
            {
                speedCurrent = 0.0f;
            }

            speedCurrent = Mathf.MoveTowards(speedCurrent, speedDest, Time.deltaTime);
            elevatorJointMotor.motorSpeed = speedCurrent;
            elevatorJoint.motor = elevatorJointMotor;
        }


        if (elevatorDoorObj)
        {

            // Below −1 of translation the door motor runs at +doorSpeed, otherwise at −doorSpeed.
            // The inequality checks keep the joint from being reassigned every frame.
            if (elevatorJoint.jointTranslation < -1.0f)
            {
                if (elevatorDoorJointMotor.motorSpeed != doorSpeed)
                {
                    elevatorDoorJointMotor.motorSpeed = doorSpeed;
                    elevatorDoorJoint.motor = elevatorDoorJointMotor;
                }
            }
            else
            {
                if (elevatorDoorJointMotor.motorSpeed != -doorSpeed)
                {
                    elevatorDoorJointMotor.motorSpeed = -doorSpeed;
                    elevatorDoorJoint.motor = elevatorDoorJointMotor;
                }
            }           
        }
    }

    public void Operate(string v)
    {
        if(v=="up")
        {
            speedDest = -speed;
        }

        if (v == "down")
        {
            speedDest = speed;
        }
    }

}
