/*
 * Stores its values as integers in hundredths, since Factor is 100, so a raw 250 is shown as 2.5.
 * The text methods print these float values; ParamToNextString is not overridden and still prints
 * the raw integers.
 */
using UnityEngine;
using System;

[Serializable]
public class FloatDataProperty : DataProperty
{
    protected override float Factor { get { return 100f; } }
    public override string ParamToCurrentString(int param, string suffix = null)
    {
        // The param is also in hundredths: 1575 prints as 15.75.
        return RoundToCentesimal(param / Factor) + suffix + "/" + CurrentFloatValue + suffix;
    }
    public override string CurrentToMaxString(string suffix = null)
    {
        return CurrentFloatValue + suffix + "/" + MaxFloatValue + suffix;
    }
    public override string ValueString(string suffix = null)
    {
        return "" + CurrentFloatValue + suffix;
    }

    public override string NextValueString(string suffix = null)
    {
        return "" + NextFloatValue + suffix;
    }

    public override string MaxValueString(string suffix = null)
    {
        return "" + MaxFloatValue + suffix;
    }
}
