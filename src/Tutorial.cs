using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a Dialogue one sentence at a time in sentenceText. StartDialogue, which DialogueTrigger
/// calls, loads the queue, and each DisplayNextSentence call shows the next sentence.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public Text sentenceText;
    public Queue<string> sentences;
    

    // Start is called before the first frame update
    void Start()
    {
        GameObject.Find("Canvas").GetComponent<Animator>().SetBool("Tutorial", true);
        sentences = new Queue<string>();
    }

    public void StartDialogue(Dialogue dialogue) {
        Debug.Log("starting conversation");
        sentences.Clear();
        foreach (string sentence in dialogue.sentences) {
            sentences.Enqueue(sentence);
        }

        DisplayNextSentence();
    }

    public void DisplayNextSentence() {
        string sentence;
        // An empty queue makes Dequeue throw. Once the sentence just shown is the last, the
        // ContinueButton object is destroyed, so a one-sentence dialogue removes it at once.
        sentence = sentences.Dequeue();
        sentenceText.text = sentence;

        if (sentences.Count == 0) {
            EndDialogue();
            return;
        }

        

    }
    void EndDialogue()
    {
        
        Destroy(GameObject.Find("ContinueButton"));

        Debug.Log("End Conversation");

    }
}
