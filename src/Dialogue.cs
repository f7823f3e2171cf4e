/*
 * Holds the lines of one dialogue, editable as multi-line text.
 */
using UnityEngine;

[System.Serializable]
public class Dialogue
{
    [TextArea(3,10)]
    public string[] sentences;
}
