/*
 * An intro camera that waits one second after Start, then each LateUpdate eases the orthographic
 * size toward 150 and pans toward the world origin at 10 units per second.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraLvlEIntro : MonoBehaviour
{
    
     
    private float dT;

    private Vector2 transVec;
    private float zoomSpeed;
    private float zoomSpeedMax = 0.1f;
    public float smoothTime = 10f;
    
    private float motionDelay;

    // Start is called before the first frame update
    void Start()
    {
        
        transVec = transform.position;
        motionDelay = Time.time + 1;

        Debug.Log(transVec);
    }

       
    // Update is called once per frame
    void LateUpdate() {

        // dT holds Time.time saved at the end of the previous call, so here it becomes the time
        // elapsed since then.
        dT = Time.time - dT;
        
        if (Time.time > motionDelay) {
            
            // Zoom
            if (zoomSpeed < zoomSpeedMax) {
                // With the default smoothTime of 10, zoomSpeed jumps from 0 to 10 on the first
                // moving frame and then stays there.
                zoomSpeed += smoothTime;
            }
            float goToZoom = 150f;
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, goToZoom, dT * zoomSpeed);  // Zoom

            // Pan
            transVec = Vector2.MoveTowards(transVec, Vector2.zero, 10f * dT);
            Vector3 tempVec = new Vector3(transVec.x, transVec.y, transform.position.z) ;
            
            if (smoothTime < 1) {
                smoothTime += dT;
            }

            transform.position = Vector3.Lerp(transform.position, tempVec, dT * smoothTime);
            
        }
        
        dT = Time.time;
    }
}
