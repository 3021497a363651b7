using UnityEngine;

/// <summary>
/// One racer's row in the results: place, name, result (time, checkpoints or a word), car and
/// power, and a mark when the racer's race was cancelled.
/// </summary>
public class ResultsPaneItem : MonoBehaviour
{
	public TextMesh positionDisplay;
	public TextMesh nameDisplay;
	public TextMesh resultDisplay;
	public TextMesh carDisplay;
	public TextMesh powerDisplay;
	public GameObject cancelledMark;

	public void Show(int index, string racerName, string result, string carName, int power, bool cancelled)
	{
		gameObject.SetActive(true);
		positionDisplay.text = Helper.IntToOrdinal(index + 1);
		nameDisplay.text = racerName;
		resultDisplay.text = result;
		carDisplay.text = carName;
		powerDisplay.text = power.ToString();
		cancelledMark.SetActive(cancelled);
	}

	public void Show(int index, string racerName, float time, string carName, int power, bool cancelled)
	{
		Show(index, racerName, Timer.FormatTime(time), carName, power, cancelled);
	}

	public void ShowWithGoal(int index, string racerName, int goalCount, string carName, int power, bool cancelled)
	{
		Show(index, racerName, goalCount.ToString(), carName, power, cancelled);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
