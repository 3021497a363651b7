using UnityEngine;

namespace Trackmania
{
	/// <summary>
	/// Points the HUD and the follow camera at one of the race's cars.
	/// </summary>
	public class CarDebug : MonoBehaviour
	{
		Car[] cars;

		public void Init()
		{
			cars = GameController.instance.cars;
		}

		public void SetFor(int id)
		{
			PlayerHUD.instance.SetTarget(cars[id]);
			FollowCamera.instance.SetTarget(cars[id].transform);
		}
	}
}
