/*
 * Menu car model that can be shown, hidden or tinted by writing one color onto each of its listed
 * materials.
 */
using UnityEngine;

public class MenuCar : MonoBehaviour {

	public CarModel model;

	public Material[] materialsWithColor;

	public void Show(){
		gameObject.SetActive(true);
	}

	public void SetColor(Color color){
		foreach(Material material in materialsWithColor){
			material.color = color;
		}
	}

	public void Hide(){
		gameObject.SetActive(false);
	}
}
