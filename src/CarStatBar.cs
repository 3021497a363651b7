/*
 * Draws one car stat as a shader-cut bar and a text label, in current, upgrade-preview or maxed
 * form. The bar is driven by two material floats, and the label is written only if one is
 * assigned.
 */
using UnityEngine;
using System.Linq;

public class CarStatBar : MonoBehaviour {

	public CarStatType statType;

	public string suffix;

	public TextMesh barLabel;

	public Renderer bar;

	public int roundPlaces;

	public bool showMax = false;

	public bool disableBar = false;

	public virtual void SetForActual(DataProperty dataProperty){
		SetBarProgress(dataProperty.Progress);
		if(showMax){
			SetBarLabel(dataProperty.CurrentToMaxString(suffix));
		}else{
			SetBarLabel(dataProperty.ValueString(suffix));
		}
	}

	public virtual void SetForActual(DataProperty dataProperty, int currentValue){
		SetBarProgress(dataProperty.Progress);
		if(showMax){
			SetBarLabel(dataProperty.CurrentToMaxString(suffix));
		}else{
			SetBarLabel(dataProperty.ParamToCurrentString(currentValue, suffix));
		}
	}

	public virtual void SetForUpgrade(DataProperty dataProperty){

		SetBarProgress(dataProperty.Progress, dataProperty.NextProgress);

		SetBarLabel(dataProperty.NextValueString(suffix));

		if(showMax){
			// With showMax, the level is shown against the highest index, for example level 3 of 6
			// levels gives "3/5".
			SetBarLabel(dataProperty.currLevel + "/" + (dataProperty.LevelCount - 1));
		}else{
			SetBarLabel(dataProperty.currLevel.ToString());
		}
	}

	public virtual void SetForUpgrade(DataProperty dataProperty, int currentValue){
		
		SetBarProgress(dataProperty.Progress, dataProperty.NextProgress);
		
		SetBarLabel(dataProperty.ParamToNextString(currentValue, suffix));
	}

	public void SetForMax(){
		SetBarProgress(1);
		SetBarLabel("Max");
	}

	private void SetBarProgress(float progress, float upgradedProgress = 0f){
		Material mat = bar.material;

		if (!disableBar) {

		// With progress 0.4 and next 0.6, the cutoff is 0.6 and the highlighted length is 0.2.
		// Without an upgrade value, the length clamps to 0.
		mat.SetFloat("_Cutoff", Mathf.Clamp01(Mathf.Max(progress,upgradedProgress)));
		mat.SetFloat("_CutoffLength", Mathf.Clamp01(upgradedProgress - progress));
		}
		else {
		mat.SetFloat("_Cutoff", 0);
		mat.SetFloat("_CutoffLength", 0);
		}
	}

	private void SetBarLabel(string labelText){
		if(barLabel){
			barLabel.text = labelText;
		}
	}

	public void Show(){
		gameObject.SetActive(true);
	}

	public void Hide(){
		gameObject.SetActive(false);
	}
}
