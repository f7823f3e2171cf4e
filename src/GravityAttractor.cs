/*
 * Pulls a rigidbody toward this object, because gravity is negative, and turns it so its up axis
 * points away from this object's centre.
 */
using UnityEngine;

public class GravityAttractor : MonoBehaviour
{
    public float gravity = -9.8f;

    public void Attract(Rigidbody body)
    {

        //naive way of calculating up direction
        Vector3 gravityUp = (body.position - transform.position).normalized;
        Vector3 localUp = body.transform.up;

        body.AddForce(gravityUp * gravity);
        
        body.rotation = Quaternion.FromToRotation(localUp, gravityUp) * body.rotation;

    }
}
