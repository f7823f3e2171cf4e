using UnityEngine;

//Std class - here because the script cannot be added without a rigidbody
[RequireComponent(typeof(Rigidbody))]
public class GravityBody : MonoBehaviour
{
    GravityAttractor planet;
    Rigidbody rigidbody;

    void Awake()
    {
        // Requires an object tagged "Planet" that carries a GravityAttractor.
        planet = GameObject.FindGameObjectWithTag("Planet").GetComponent<GravityAttractor>();
        rigidbody = GetComponent<Rigidbody>();

        //Settinf up a custom gravity system

        //Disabling rigidbody´s gravity
        rigidbody.useGravity = false;
    }

    /// <summary>
    /// The force is applied once per physics step, not once per frame.
    /// </summary>
    void FixedUpdate()
    {
        planet.Attract(rigidbody);
    }
}
