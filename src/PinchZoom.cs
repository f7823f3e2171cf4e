/*
 * Keeps the camera between 20 and 45 units from the object named Sphere, and lets a two-finger
 * pinch move it along its view axis. Start places it at the maximum distance on its current line
 * to the sphere. Each unpaused frame it either applies the pinch, when in range, or snaps back to
 * the nearest bound.
 */
using UnityEngine;

public class PinchZoom : MonoBehaviour
{
    float previousDistance;
    float cameraDistance;
    float maxDistance = 45f;
    float minDistance = 20f;
    float zoomSpeed = 1f;

    void Start()
    {
        cameraDistance = Vector3.Distance(transform.position, GameObject.Find("Sphere").transform.position);
        transform.position = (transform.position - GameObject.Find("Sphere").transform.position).normalized * maxDistance + GameObject.Find("Sphere").transform.position;
        Debug.Log(cameraDistance);
    }

    void Update()
    {

        if (!Enemies.gameOver && !Enemies.pause)
        {
            // Below a height of 35, the current x and z are handed to rotCamera, which must be on
            // the same object.
            if (transform.position.y < 35f) {
                gameObject.GetComponent<rotCamera>().lastZposition = transform.position.z;
                gameObject.GetComponent<rotCamera>().lastXposition = transform.position.x;
            }
            cameraDistance = Vector3.Distance(transform.position, GameObject.Find("Sphere").transform.position);
            if (cameraDistance >= minDistance && cameraDistance <= maxDistance)
            {
                if (Input.touchCount == 2 && (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began))
                {
                    // The baseline finger distance is taken when either touch begins.
                    previousDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);

                }
                else if (Input.touchCount == 2 && (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved))
                {
                    Vector2 firstTouch = Input.GetTouch(0).position;
                    Vector2 secondTouch = Input.GetTouch(1).position;
                    float distance = Vector2.Distance(firstTouch, secondTouch);
                    // Spreading the fingers makes distanceDiff negative, so the translation is
                    // positive along local z. Example: 200 px before, 260 px now and deltaTime
                    // 0.02 give -1.2, a move of 1.2 units forward.
                    float distanceDiff = (previousDistance - distance) * zoomSpeed * Time.deltaTime;

                    Camera.main.transform.Translate(0, 0, -distanceDiff);
                    Camera.main.transform.position = transform.position;
                    previousDistance = distance;
                }


            }
            else if (cameraDistance < minDistance)
            {
                transform.position = (transform.position - GameObject.Find("Sphere").transform.position).normalized * minDistance + GameObject.Find("Sphere").transform.position;

            }
            else if (cameraDistance > maxDistance)
            {
                transform.position = (transform.position - GameObject.Find("Sphere").transform.position).normalized * maxDistance + GameObject.Find("Sphere").transform.position;

            }
        }
    }
}
