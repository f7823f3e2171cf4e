/*
 * Moves an enemy toward the waypoints of one randomly chosen object tagged "path", one after
 * another, and destroys the enemy when it touches the object named "CabinModel". Movement stops
 * while the shared static gameOver or pause flag is set, or while the Animator's "Death" flag is
 * true.
 */
using UnityEngine;

public class TutorialEnemy : MonoBehaviour
{
    public float speed = 10f;
    private AudioSource audioSource;
    /// <summary>
    /// Static, so every enemy shares it; each enemy's Start resets it to false.
    /// </summary>
    public static bool gameOver = false;
    private WayPoints myWayPoints;
    private Transform target;
    private int wayPointIndex;
    public static bool pause;
    private GameObject[] paths;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        gameObject.GetComponent<Animator>().SetBool("Death", false);
        gameOver = false;
        paths = GameObject.FindGameObjectsWithTag("path");
        // The integer Random.Range excludes its upper bound, so i is always a valid index when at
        // least one path exists.
        int i = Random.Range(0, paths.Length);
        myWayPoints = paths[i].GetComponent<WayPoints>();
        target = myWayPoints.wayPoints[0];
        Vector3 dir = target.position - transform.position;
        transform.Translate(dir.normalized * speed * Time.deltaTime, Space.World);
        // Looks along -dir, so the enemy faces away from its first waypoint.
        transform.rotation = Quaternion.LookRotation(-dir);
    }

    // Update is called once per frame
    void Update()
    {
        if (!gameOver && !pause)
        {
            if (!(gameObject.GetComponent<Animator>().GetBool("Death")))
            {
                Vector3 dir = target.position - transform.position;
                gameObject.transform.Translate(dir.normalized * speed * Time.deltaTime, Space.World);
                // Within 3 units it advances to the next waypoint; at the last waypoint the index
                // stays put and the enemy keeps closing in.
                if (Vector3.Distance(gameObject.transform.position, target.position) <= 3f)
                {
                    if (wayPointIndex < myWayPoints.wayPoints.Length - 1)
                        GetNextWayPoint();
                }

            }
        }

    }
    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Collider>().gameObject.name == "CabinModel" && !gameOver)
        {
            gameObject.GetComponent<Animator>().SetBool("Quiet", true);
            Destroy(gameObject);
        }
    }
    void GetNextWayPoint()
    {
        // The caller's bounds check keeps this index inside wayPoints.
        wayPointIndex++;
        target = myWayPoints.wayPoints[wayPointIndex];
    }
}
