/*
 * Block zones set which lanes the vehicle may use. A reset applies only when it comes from the
 * zone that set the current mask, so an older zone can't clear a newer one.
 */
using UnityEngine;

public partial class Vehicle : MBFenveno {

	public void SetCurrentEnabledLines(bool[] pNewEnabledLines, BlockZone pNewBlockZone)
    {
        usingBlockZone = true;
        currentEnabledLines = pNewEnabledLines;
        currentBlockZone = pNewBlockZone;
    }

    public void ResetCurrentEnabledLines(BlockZone pNewBlockZone)
    {
        if (currentBlockZone == pNewBlockZone) {
            usingBlockZone = false;
            currentEnabledLines = new bool[]{true, true, true, true, true, true};
        }
    }
}
