using UnityEngine;

/// <summary>
/// Menu camera that orbits sphere at speed degrees per second about world up while facing it. The
/// menu buttons are shown once at start.
/// </summary>
public class OrbitAndOpenMenu : MonoBehaviour
{
    public GameObject sphere;
    public GameObject menu;
    public float speed = 10.0f;

    // Start is called before the first frame update
    void Start()
    {
        menu.GetComponent<Animator>().SetBool("ButtonsOut", true);
    }

    // Update is called once per frame
    void Update()
    {
        OrbitAround();
        

    }

    void OrbitAround()
    {
        // I think is not usefull but often it´s better to rotate the camera around a point then rotate the point
        transform.RotateAround(sphere.transform.position, Vector3.up, speed * Time.deltaTime);

        transform.LookAt(sphere.transform.position);
    }
}
