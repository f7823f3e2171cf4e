/*
 * Walks an enemy along a randomly chosen path of waypoints, at a speed set by the elapsed time on
 * the Canvas Timer, and ends the game when it touches the cabin. The static gameOver and pause
 * flags are shared with Enemy2, SpawnPoint, Timer and the camera scripts. Both flags must be false
 * for any enemy to move. Each newly started enemy resets gameOver to false.
 */
using UnityEngine;
public class Enemies : MonoBehaviour {
    //Game régimen
    public static bool gameOver = false;
    //Sounds
    public AudioClip gameOverSound, stepsSound;
    private AudioSource audioSource;
    //Game object
    private WayPoints myWayPoints;
    private Transform target;
    private int wayPointIndex;
    public float speed = 10.0f;
    public static bool pause;
    //Paths obj
    private GameObject[] paths;
    // Timer
    private float t;
    // Use this for initialization
    void Start () {
        audioSource = GetComponent<AudioSource>();
        gameObject.GetComponent<Animator>().SetBool("Death", false);
        gameOver = false;
        paths = GameObject.FindGameObjectsWithTag("path");

        // Random.Range with int bounds excludes the upper bound, so any "path"-tagged object can
        // be picked; with none tagged, paths[0] throws.
        int pathIndex = Random.Range(0, paths.Length);
        myWayPoints = paths[pathIndex].GetComponent<WayPoints>();
        target = myWayPoints.wayPoints[0];


        Vector3 dir = target.position - transform.position;
        transform.Translate(dir.normalized * speed * Time.deltaTime, Space.World);
        // Enemy look towards the way point they are going to
        transform.rotation = Quaternion.LookRotation(-dir);
    }

    // Update is called once per frame
    void Update () {
        if (!gameOver && !pause) {
            t = GameObject.Find("Canvas").GetComponent<Timer>().t;


            // Speed tiers by elapsed seconds: under 20 gives 3, 20 to 60 gives 5, over 60 gives 6.
            // At exactly 20 or 60 no branch matches and the speed stays as it was; t = 30 gives 5.
            if (t > 0 && t < 20 && speed != 3f)
            {
                speed = 3f;
            }
            else if (t > 20 && t < 60 && speed != 5f)
            {
                speed = 5f;
            }
            else if (t > 60 && speed != 6f)
            {
                speed = 6f;
            }

            if (!gameObject.GetComponent<Animator>().GetBool("Death")) {
                Vector3 dir = target.position - transform.position;
                gameObject.transform.Translate(dir.normalized * speed * Time.deltaTime, Space.World);

                // Within 3 units the target moves to the next waypoint; at the last one the enemy
                // keeps heading for it.
                if (Vector3.Distance(gameObject.transform.position, target.position) <= 3f) {
                    if (wayPointIndex < myWayPoints.wayPoints.Length - 1) {
                        GetNextWayPoint();
                    }
                }
            }
            else {

            }
        }
        else {

        }
    }

    /// <summary>
    /// Touching the object named CabinModel sets the shared gameOver flag, which halts every
    /// enemy's Update and starts Timer's game-over handling.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        if (other.GetComponent<Collider>().gameObject.name == "CabinModel" && !gameOver) {
            gameObject.GetComponent<Animator>().SetBool("Quiet", true);
            gameOver = true;
            Destroy(gameObject);
        }
    }

    void GetNextWayPoint() {
        wayPointIndex++;
        target = myWayPoints.wayPoints[wayPointIndex];
    }
}
