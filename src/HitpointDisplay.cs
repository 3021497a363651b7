using UnityEngine;

public class HitpointDisplay : MonoBehaviour
{
    public TextMesh display;
    private Car target;

    private int maxVal;
    /// <summary>
    /// Starts at -1 so the first Refresh always writes the text, even when hit points are 0.
    /// </summary>
    private int currVal = -1;

    public void SetTarget(Car newTarget)
    {
        target = newTarget;
        InitForTarget();
        Refresh();
    }

    public void InitForTarget()
    {
        maxVal = target.maxHitPoints;
    }


    public void Refresh()
    {
        // Text is written only when the hit points change; the maximum is read only in SetTarget.
        if (currVal != target.hitPoints)
        {
            currVal = target.hitPoints;
            display.text = string.Format("{0}/{1}", currVal, maxVal);
        }
    }
}
