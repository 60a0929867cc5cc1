/*
 * Awake publishes this component as the static SingletoneEnemy; it has no other state.
 */
using UnityEngine;

public class ShipListLoader : MonoBehaviour
{
	public static ShipListLoader SingletoneEnemy;

	void Awake()
	{
		SingletoneEnemy = this;
	}
}
