using UnityEngine;

public class HitpointDisplay : MonoBehaviour
{
    public TextMesh display;
    private Car target;

    private int maxVal;
    /// <summary>
    /// -1 at start and for each new target, so the next Refresh writes the text, even when hit points
    /// are 0.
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
        currVal = -1;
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
