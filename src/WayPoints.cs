using UnityEngine;

public class WayPoints : MonoBehaviour
{
    public Transform[] wayPoints; //waypoints


    void Awake()
    {
        // Waypoints are the children in hierarchy order. They are filled in Awake so creatures can
        // read them in their Start.
        wayPoints = new Transform[transform.childCount];
        //getting the transform of the wppoint
        for (int i = 0; i < wayPoints.Length; i++)
        {
            wayPoints[i] = transform.GetChild(i);
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
