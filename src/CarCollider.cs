using UnityEngine;

/// <summary>
/// Marks a car's collider so triggers (bonuses, checkpoints) can tell which car touched them.
/// </summary>
public class CarCollider : MonoBehaviour
{
	public Car car;
}
