/*
 * Walks the same random waypoint path as Enemies, with slower speed tiers. It keeps no flags of
 * its own: it reads Enemies.gameOver and Enemies.pause and sets Enemies.gameOver when it reaches
 * the cabin. Unlike Enemies, its Start leaves gameOver unchanged.
 */
using UnityEngine;

public class Enemy2 : MonoBehaviour
{
    //Sounds
    public AudioClip gameOverSound, stepsSound;
    private AudioSource audioSource;
    //Game object
    private WayPoints myWayPoints;
    private Transform target;
    private int wayPointIndex;
    public float speed = 10.0f;
    //Paths obj
    private GameObject[] paths;
    // Timer
    private float t;
    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        gameObject.GetComponent<Animator>().SetBool("Death", false);
        paths = GameObject.FindGameObjectsWithTag("path");

        // The upper bound is excluded, so any "path"-tagged object can be chosen; with none
        // tagged, paths[0] throws.
        int pathIndex = Random.Range(0, paths.Length);
        myWayPoints = paths[pathIndex].GetComponent<WayPoints>();
        target = myWayPoints.wayPoints[0];


        // Start takes one step toward the first waypoint and builds the rotation from the negated
        // direction, so the forward axis points away from that waypoint.
        Vector3 dir = target.position - transform.position;
        transform.Translate(dir.normalized * speed * Time.deltaTime, Space.World);
        // Enemy look towards the way point they are going to
        transform.rotation = Quaternion.LookRotation(-dir);
    }

    // Update is called once per frame

    void Update()
    {
        if (!Enemies.gameOver && !Enemies.pause)
        {
            t = GameObject.Find("Canvas").GetComponent<Timer>().t;


            // Under 40 seconds the speed is 2 and above 40 it is 4; at exactly 40 it stays
            // unchanged. For example, t = 12.5 gives 2.
            if (t > 0 && t < 40 && speed != 2f)
            {
                speed = 2f;
            }
            else if (t > 40 && speed != 4f)
            {
                speed = 4f;
            }


            if (!gameObject.GetComponent<Animator>().GetBool("Death"))
            {
                Vector3 dir = target.position - transform.position;
                gameObject.transform.Translate(dir.normalized * speed * Time.deltaTime, Space.World);

                // Within 3 units the next waypoint becomes the target; at the last waypoint the
                // enemy keeps moving toward it.
                if (Vector3.Distance(gameObject.transform.position, target.position) <= 3f)
                {
                    if (wayPointIndex < myWayPoints.wayPoints.Length - 1)
                    {
                        GetNextWayPoint();
                    }
                }
            }
            else
            {

            }
        }
        else
        {

        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Collider>().gameObject.name == "CabinModel" && !Enemies.gameOver)
        {
            gameObject.GetComponent<Animator>().SetBool("Quiet", true);
            Enemies.gameOver = true;
            Destroy(gameObject);
        }
    }

    void GetNextWayPoint()
    {
        wayPointIndex++;
        target = myWayPoints.wayPoints[wayPointIndex];

    }
}
