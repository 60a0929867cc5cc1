using UnityEngine;

public class Mobile_scale : BaseMonoBehaviour
{
	[SerializeField]
	private Vector3 scaleTo;

	protected void Awake()
	{
		base.transform.localScale = this.scaleTo;
	}
}
