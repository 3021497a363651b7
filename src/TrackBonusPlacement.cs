/*
 * Runs one collectable bonus on the track. Create spawns the prefab for a bonus type, and Init
 * sizes a per-racer used-flag array and finds the model. TrackBonusSet calls Tick each frame to
 * turn the visible model toward the camera. When a car's collider enters the trigger, the bonus
 * applies its effect once per racer. For the player (id 0) it also plays a sound and hides the
 * model, and a nitro pickup is later re-enabled for the player by a delayed ReactivateForPlayer
 * call.
 */
using UnityEngine;

public class TrackBonusPlacement : MonoBehaviour 
{
	const string prefabPath = "Prefabs/Bonus/";
	
	public TrackBonusType 	type;
	public int				amount;
	public Transform		model;
	
	Transform               camTransform;
	Renderer				modelRenderer;
	bool[]					usedByRacers;
    bool                    isDisappearing;
    float                   disappearingProgress;
	
	bool					enabledForPlayer = true;
	Vector3					disableFlashPosition;
	
	public static TrackBonusPlacement Create(TrackBonusType type, int amount, int racerCount, Transform point, Transform parent = null)
	{
		TrackBonusPlacement placement = CreationHelper.Spawn<TrackBonusPlacement>(prefabPath + GetPrefabName(type), point);
		if (parent)
		{
			placement.transform.parent = parent;
		}
		placement.Init(racerCount, amount);
		return placement;
	}
	
	public void Init(int racerCount, int amount)
	{
		// One flag per racer id, so car ids must lie in 0..racerCount-1 for the lookups in
		// OnTriggerEnter.
		usedByRacers = new bool[racerCount];
		this.amount = amount;
		
		// Without an assigned model the first child is used, and its renderer is read next.
		if (model == null)
		{
			if (transform.childCount > 0)
			{
				model = transform.GetChild(0);
			}
		}
		
		modelRenderer = model.renderer;
		disableFlashPosition = transform.position;
		disableFlashPosition.z += 1.5f;
	}
	
	void Start () 
	{
		camTransform = FollowCamera.instance.transform;
	}
	
	static string GetPrefabName(TrackBonusType type)
	{
		switch (type) 
		{
		case TrackBonusType.Repair:
			return "RepairBonus";
		case TrackBonusType.Nitro:
			return "NitroBonus";
		case TrackBonusType.Gold:
			return "GoldBonus";
		case TrackBonusType.Exp:
			return "ExpBonus";
		case TrackBonusType.SuperPlace:
			return "SuperBonus";
		// Unknown types fall back to the gold prefab.
		default:
			return "GoldBonus";
		}
	}
	
	public void Tick () 
	{
		if (enabledForPlayer && modelRenderer.isVisible)
		{
			// -Vector3.back equals Vector3.forward, so the model faces along the camera's forward
			// direction; this happens only while the bonus is shown to the player and is visible.
			model.LookAt(model.position + camTransform.rotation * -Vector3.back, Vector3.up);
		}
	}
	
	void DeactivateDisplay()
	{
		enabledForPlayer = false;
		CreationHelper.SpawnLocal("Particles/Impact_Spark", transform, new Vector3(0, 0, 1.5f));
		
		model.gameObject.SetActive(false);
	}
	
	void ReactivateForPlayer()
	{
		enabledForPlayer = true;
		
		model.gameObject.SetActive(true);
		// Only the player's flag is cleared, so AI racers that already used this bonus still can't
		// take it again.
		usedByRacers[0] = false;
	}
	
	public void OnTriggerEnter(Collider coll)
	{
		CarCollider carCollider = coll.GetComponent<CarCollider>();
		if (carCollider)
		{
			Car car = carCollider.car;
			
			// Each racer can take the bonus once; only a nitro pickup by the player schedules
			// ReactivateForPlayer, with a delay argument of 30.
			if (!usedByRacers[car.id])
			{
				switch (type) 
				{
				case TrackBonusType.Repair:
					car.HealPoints(amount);
					break;
				case TrackBonusType.Nitro:
					car.RefillNitro(amount);
					if (car.id == 0)
					{
						this.Invoke(ReactivateForPlayer, 30);
					}
					break;
				case TrackBonusType.Gold:
					GameController.instance.RacerUsedGoldBonus(car.id, amount);                    
					break;
				case TrackBonusType.Exp:
					GameController.instance.RacerUsedExpBonus(car.id, amount);
					break;
				case TrackBonusType.SuperPlace:
					GameController.instance.RacerUsedSuperBonus(car.id);
                    break;
				default:
					break;
				}
				
				usedByRacers[car.id] = true;
				
				if (car.id == 0)
				{
					SFXManager.Instance.PlayBonusSound();
					DeactivateDisplay();
                }
			}
		}
	}
}
