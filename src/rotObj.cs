using UnityEngine;

/// <summary>
/// Spins this object in place: horizontal drag turns it about world up (inverted), and vertical
/// drag turns it about world right.
/// </summary>
public class rotObj : MonoBehaviour
{
    private float rotSpeed = 0.05f;

    // Update is called once per frame
    void Update()
    {
        float x = Input.GetAxis("Mouse X"); // horizontal (x) link to mouse with rot in z
        float y = Input.GetAxis("Mouse Y"); // vertical (y) link to mouse with rot in x

        if (Input.touchCount > 0 && Input.touchCount <= 1)
        {
            x = Input.touches[0].deltaPosition.x; // Gets the changed in X of the first touch
            y = Input.touches[0].deltaPosition.y; // Gets the changed in Y of the first touch

        }

        // For example, a 20 px drag gives 20 * 0.05 * Deg2Rad ≈ 0.0175 per frame.
        float rotationHor = x * rotSpeed * Mathf.Deg2Rad;
        float rotationVer = y * rotSpeed * Mathf.Deg2Rad;

        transform.RotateAround(Vector3.up, -rotationHor);

        transform.RotateAround(Vector3.right, rotationVer);
    }
}
