using UnityEngine;

public class EnemyClone : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Clones start alive, because the spawner treats a set Death flag as killed.
        gameObject.GetComponent<Animator>().SetBool("Death", false);
    }
}
