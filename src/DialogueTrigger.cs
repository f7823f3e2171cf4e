using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{
    public Dialogue dialogue;
    public GameObject next;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void TriggerDialogue() {
        
        FindObjectOfType<Tutorial>().StartDialogue(dialogue);

        // Removing this component and hiding the object ensures this dialogue starts only once.
        Destroy(this);
        gameObject.SetActive(false);
    }
}
