/*
 * Keeps a running gold total and rewrites the text on every addition.
 */
using UnityEngine;

public class CollectedGoldDisplay : MonoBehaviour
{
    public TextMesh display;

    public int totalCollected;

    public void AddCollected( int collected )
    {
        totalCollected += collected;
        Refresh();
    }

	// Just the Standard.
    public void Refresh()
    {
        display.text = totalCollected.ToString();
    }
}
