using UnityEngine;
using MoPubLib;

/// <summary>
/// The menu's car stage: one MenuCar per car model, only the chosen one shown. In showcase mode the
/// stage slides from beside the details to the middle of the screen.
/// </summary>
public class MenuCarShowcase : MonoBehaviour
{
	public MenuCar[] cars;
	public GameObject carAnchor;
	public float detailsX;
	public float showcaseX;

	private MenuCar shownCar;

	public void ShowCar(CarModel model)
	{
		foreach (MenuCar car in cars)
		{
			if (car.model == model)
			{
				car.Show();
				shownCar = car;
			}
			else
			{
				car.Hide();
			}
		}
	}

	public void SetColor(Color color)
	{
		shownCar.SetColor(color);
	}

	/// <summary>
	/// A new car opens straight in showcase mode, before the pane is shown, so it is placed at once.
	/// </summary>
	public void ToggleShowcaseMode(bool enable, float time, bool newCar)
	{
		float x = enable ? showcaseX : detailsX;
		iTween.Stop(carAnchor);
		if (newCar)
		{
			carAnchor.transform.SetLocalPositionX(x);
		}
		else
		{
			iTween.MoveTo(carAnchor, iTween.Hash("x", x, "time", time));
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
