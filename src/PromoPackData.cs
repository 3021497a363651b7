/*
 * Serializable promo pack definition: car model, minimum race, cash and vip amounts, duration in
 * hours, store item and starter flag.
 */
using UnityEngine;

[System.Serializable]
public class PromoPackData
{
	public string id;

	public CarModel carModel;
	
	public int minimumRace;

	public int cashAmount;
	public int vipAmount;
	public int durationHours;

	public StoreItemID iapId;

	public bool isStarter;
}
