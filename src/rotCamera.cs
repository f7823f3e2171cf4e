using UnityEngine;

/// <summary>
/// Orbits the camera around target about the world up axis from horizontal drag, and keeps it
/// facing Sphere.
/// </summary>
public class rotCamera : MonoBehaviour
{
    public GameObject target;
    private float rotSpeed = 10f;
    public float lastZposition; 
    public float lastXposition;

    // Start is called before the first frame update
    void Start()
    {

        // Height is set to 20 at start. Orbiting about world up never changes it.
        transform.position = new Vector3(transform.position.x, 20f, transform.position.z);
    }

    // Update is called once per frame
    void Update()
    {
        if (!Enemies.gameOver && !Enemies.pause)
        {
            float x = Input.GetAxis("Mouse X");// horizontal (x) link to mouse with rot in z
            float y = Input.GetAxis("Mouse Y");// vertical (y) link to mouse with rot in x

            // Exactly one touch replaces the mouse axes with that finger's pixel delta.
            if (Input.touchCount > 0 && Input.touchCount <= 1)
            {
                x = Input.touches[0].deltaPosition.x; // Gets the changed in X of the first touch
                y = Input.touches[0].deltaPosition.y; // Gets the changed in Y of the first touch

            }


            // For example, a 5 px drag gives 5 * 10 * Deg2Rad ≈ 0.87 degrees of orbit.
            float rotationHor = x * rotSpeed * Mathf.Deg2Rad;
            float rotationVer = y * rotSpeed * Mathf.Deg2Rad;

            transform.rotation = Quaternion.Euler(transform.rotation.x, transform.rotation.y, 0);

            transform.RotateAround(target.transform.position, Vector3.up, rotationHor);

            transform.LookAt(GameObject.Find("Sphere").transform.position);
        }
    }
}
