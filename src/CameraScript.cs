/*
 * A follow camera driven by GameManager state that other scripts write. Each LateUpdate it zooms
 * toward the player's speed plus playerZoom and moves toward the player, raised by viewOffset. It
 * also keeps the star backdrop in parallax. Quake adds a decaying random shake, SmoothTrigger
 * restarts the ease-in, and the button methods toggle fog, snow and two image effects. Without a
 * GameManager object the camera stays still.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

public class CameraScript : MonoBehaviour
{
    public GameObject stars;
    public float starsFactor; 
    private GameObject gameManagerObj;
    private GameManager gameManagerScr;
    private float dT;
    private float moveSpeed;
    private float moveSpeedMax = 1;
    private float zoomSpeed;
    private float zoomSpeedMax = 1;

    #region SmoothDampAdditions
    private Vector3 gotoPosition = new Vector3(0, 0, 0);

    private float dampTime = 10;
    public float panSpeed = 1;
    private Vector3 velocity = Vector3.zero;
    private Vector3 shake = Vector3.zero;
    private bool smooth = true;
    #endregion

    private Vector3 oldPosition;
    private Vector3 lastPosition;

    private Vector2 touchPos;
    private Vector2 touchOrigPos;
    private bool touchActive;

    private float interval;

    public float quakeAmt;
    public float quakeStep;
    public float quakeTime;

    public float smoothTime;  // To operate offset trigger

    public GameObject fogObj;
    public GameObject snowObj;

    

    // Start is called before the first frame update
    void Start()
    {
        gameManagerObj = GameObject.Find("GameManager");
        if (gameManagerObj) {
            gameManagerScr = gameManagerObj.GetComponent<GameManager>();
        }

        
        oldPosition = transform.position;
        dT = Time.time;
    }

    // Update is called once per frame
    void LateUpdate() {

        if (gameManagerObj) {
            // dT was saved as Time.time at the end of the last call, so it now holds the time
            // elapsed since then.
            dT = Time.time - dT;
            

            // Zoom
            if (zoomSpeed < zoomSpeedMax) {
                // zoomSpeed grows by smoothTime each frame until it reaches at least 1, so after
                // SmoothTrigger the zoom also ramps up.
                zoomSpeed += smoothTime;
            }
            
            // A speed of 10 with a playerZoom of 50 gives a target size of 60, so faster movement
            // shows more of the scene.
            float goToZoom = gameManagerScr.playerSpeed * 1f + gameManagerScr.playerZoom;
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, goToZoom, dT * zoomSpeed);  // Zoom

            // Pan
            Vector3 tempVec;
            Vector3 positionVec = gameManagerScr.playerObj.transform.position;
            // This keeps the camera's own z, so it stays in front of the scene.
            tempVec = new Vector3(positionVec.x, gameManagerScr.playerObj.transform.position.y + gameManagerScr.viewOffset, transform.position.z) ;  
            
            // Stars
            stars.transform.position = new Vector3(transform.position.x * starsFactor, transform.position.y * starsFactor, 10);
            
            
            if (!smooth) {
                transform.position = tempVec + shake;
            }  
            else {
                // smoothTime climbs by about one per second, and once it reaches 1 the Lerp below
                // lands exactly on the target.
                if (smoothTime < 1) {
                    smoothTime += Time.deltaTime;
                }
                // The shake is taken off before the Lerp and added back after it, so a shake
                // offset never builds up in the camera's resting position.
                transform.position = Vector3.Lerp(transform.position - shake, tempVec, smoothTime) + shake;
            }
        }

        dT = Time.time;
    }

    public void Quake(float v) {
        StartCoroutine(Quake());
    }

    IEnumerator Quake() {
        float amt = quakeAmt;
        // With quakeAmt 2, quakeTime 1 and quakeStep 0.1, there are 10 steps, and the amplitude
        // drops by 0.2 per step from 2 toward 0.
        float quakePercent = amt / (quakeTime / quakeStep);
        
        for (int i = 0; i < quakeTime / quakeStep; i++) {
            shake = new Vector3(Random.Range(-amt, amt), Random.Range(-amt, amt), 0);
            amt -= quakePercent;

            yield return new WaitForSeconds(quakeStep);
        }

        // The shake is cleared at the end, so the camera rests on its target again.
        shake = Vector3.zero;
    }

    public void SmoothTrigger() {
        // Restarts the ease-in: the camera glides to its target over about a second instead of
        // snapping.
        smoothTime = 0;
    }

    public void fogBtn() {
        // Each toggle reads the current state and flips it, so one button both shows and hides.
        if (fogObj.activeInHierarchy) {
           fogObj.SetActive(false);
        }
        else {
            fogObj.SetActive(true);
        }
    }

    public void snowBtn() {
        if (snowObj.activeInHierarchy) {
           snowObj.SetActive(false);
        }
        else {
            snowObj.SetActive(true);
        }
    }

    public void NoiseBtn() {
        if (GetComponent<NoiseAndGrain>().enabled) {
            GetComponent<NoiseAndGrain>().enabled = false;
        }
        else {
            GetComponent<NoiseAndGrain>().enabled = true;
        }
    }

    public void BloomBtn() {
        if (GetComponent<BloomOptimized>().enabled) {
            GetComponent<BloomOptimized>().enabled = false;
        }
        else {
            GetComponent<BloomOptimized>().enabled = true;
        }
    }
}
