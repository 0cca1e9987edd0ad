/*
 * Drives a wheeled vehicle. Update turns keys or GameManager's button flags into a direction, and
 * FixedUpdate turns that direction into hinge motor speeds and an engine volume. While active it
 * reports speed and rotation to GameManager, and fuel as well when controls are on. A tank hit
 * wrecks it, sounds an alarm and flags GameManager four seconds later. With demo set, no
 * GameManager is looked up and the wheels are never driven.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]

public class Buggy : MonoBehaviour
{
    private GameManager gameManagerScr;
    public bool demo;

    private Rigidbody2D rB;
    private bool active;

    public GameObject[] wheelObj;
    private HingeJoint2D[] wheelJoint;

    public GameObject engineSFXObj;
    private AudioSource engineSFX;

    /// <summary>
    /// Update writes this and FixedUpdate reads it. It is reset to "stop" every frame, so the
    /// motors stop as soon as no input is held.
    /// </summary>
    private string direction = "stop";

    private float fuel = 1;
    public float fuelBurn;
    public float speed;

    private float viewDist = 50;
    private float viewOffset;

    private bool wrecked;
    private float wreckedTimer;
    private AudioSource emergencySFX;


    // Start is called before the first frame update
    void Start()
    {
        if (!demo) {
            gameManagerScr = GameObject.Find("GameManager").GetComponent<GameManager>();
        }
        rB = GetComponent<Rigidbody2D>();
        emergencySFX = GetComponent<AudioSource>();

        wheelJoint = new HingeJoint2D[wheelObj.Length];
        for (int i = 0; i < wheelObj.Length; i++) {
            wheelJoint[i] = wheelObj[i].GetComponent<HingeJoint2D>();
        }

        engineSFX = engineSFXObj.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {   
        direction = "stop";
        
        bool ControlsActive = false;
        if (!demo) {
            ControlsActive = gameManagerScr.controlsActive;
        }

        if (active) {
            if (ControlsActive) {
                gameManagerScr.fuel = fuel;
                if (fuel > 0 && !wrecked) {
                    // Left is checked first, so holding both keys drives left.
                    if (Input.GetKey("a") || gameManagerScr.lhsBtn) {
                        direction = "left";
                    }
                    else if (Input.GetKey("d") || gameManagerScr.rhsBtn) {
                        direction = "right";
                    }
                }
            }
        }

        if (direction != "stop") {
            // Burns fuelBurn * 0.1 per second while driving, so with fuelBurn 1 a full tank of 1
            // lasts 10 seconds.
            fuel -= fuelBurn * 0.1f * Time.deltaTime;
        }
        if (fuel < 0) {
            fuel = 0;
        }

        if (wrecked && (Time.time > wreckedTimer) && !demo) {
            gameManagerScr.wrecked = true;
        }
    }

    void FixedUpdate() {
        
        if (direction == "left") {
            for (int i = 0; i < wheelObj.Length; i++) {
                // JointMotor2D is a struct, so it is copied, changed and assigned back.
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
        // With two wheels, speed 500 and each wheel spinning at -300, the sum is -600, its
        // absolute value 600, divided by 1000 gives 0.6; values above 1 are capped.
        volume = Mathf.Abs(volume);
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

    void Activate(bool v) {
        active = v;
        GameObject.Find("GameManager").GetComponent<GameManager>().playerZoom = viewDist;
        GameObject.Find("GameManager").GetComponent<GameManager>().viewOffset = viewOffset;
    }


    public void DamageReceiver(string v) {
        // Only the first tank hit counts, so later hits do not restart the alarm or push the timer
        // back.
        if (v == "tank" && !wrecked) {
            if (!wrecked) {
                StartCoroutine(Emergency());
            }
            wrecked = true;
            wreckedTimer = Time.time + 4;
        }
    }

    IEnumerator Emergency () {
        yield return new WaitForSeconds(0.5f);
        emergencySFX.Play();
    }
}
