/*
 * Sets the object's local scale to the serialized vector on Awake.
 */
using UnityEngine;

public class Mobile_scale : BaseMonoBehaviour
{
	[SerializeField]
	private Vector3 scaleTo;

	protected void Awake()
	{
		transform.localScale = scaleTo;
	}
}
