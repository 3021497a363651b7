/*
 * Maps an input to a factor by linear interpolation in flat tables of key and value pairs with
 * rising keys, holding the first or last value outside the key range.
 */
using UnityEngine;

public static class SpeedCalcHelper
{
    static readonly float[] adjustmentFactors =
	{
        0.4f, 4,
        0.5f, 2,
        0.6f, 1.5f,
        0.7f, 1.27f,
        0.8f, 1.14f,
        0.9f, 1.06f,
        1, 1,
        1.1f, 0.96f,
        1.2f, 0.93f,
        1.3f, 0.9f,
        1.4f, 0.88f,
        1.5f, 0.86f,
        1.6f, 0.85f,
        1.7f, 0.83f,
        1.8f, 0.83f,
        1.9f, 0.81f,
        2, 0.81f,
    };

    static readonly float[] limitFactors =
    {
        30, 0.22849463f,
        40, 0.3091398f,
        50, 0.4032258f,
        60, 0.50403225f,
        70, 0.61155915f,
        80, 0.7325269f,
        90, 0.86021507f,
        100, 1.0013441f,
        110, 1.1626344f,
        120, 1.3373656f,
        130, 1.532258f,
    };

    public static float GetAdjustmentFactor(float adjustment)
    {
        return GetFactor(adjustmentFactors, adjustment);		
    }

    public static float GetSpeedLimitFactor(float speedLimit)
    {
        return GetFactor(limitFactors, speedLimit);
    }

    static float GetFactor(float[] factorTable, float inputVal)
    {
        // When no key is above the input, the index stays past the table, so large inputs return
        // the final factor.
        int index = factorTable.Length;
        // Finds the first key above the input; for 0.45 in the adjustment table that is 0.5 at
        // index 2.
        for(int i = 0 ; i < factorTable.Length / 2 ; i++)
            if(factorTable[i * 2] > inputVal)
            {
                index = i * 2;
                break;
            }

        // Inputs below the first key, such as a speed limit of 25, get the first value.
        if(index == 0)
            return factorTable[1];
        if(index == factorTable.Length)
            return factorTable[factorTable.Length - 1];

        // Fraction of the way back from this key to the previous one: for 0.45 it is 0.05 / 0.1 =
        // 0.5, and Lerp(2, 4, 0.5) gives 3.
        float factor = (factorTable[index] - inputVal) / (factorTable[index] - factorTable[index - 2]);
        return Mathf.Lerp(factorTable[index + 1], factorTable[index - 1], factor);
    }
}
