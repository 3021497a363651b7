/*
 * Stat bar for hit points whose SetForActual override only calls the base, so it draws the same
 * way.
 */
using UnityEngine;

public class HitpointCarStatBar : CarStatBar {

	public override void SetForActual (DataProperty dataProperty, int currentValue){
		base.SetForActual (dataProperty, currentValue);

	}

}
