/*
 * Caches the RectTransform in Awake; a subclass overriding Awake must call base.Awake to keep it.
 */
using UnityEngine;

public class RectTransformMonoBehaviour : BaseMonoBehaviour
{
	public RectTransform RectTransform { get; private set; }

	protected virtual void Awake()
	{
		RectTransform = GetComponent<RectTransform>();
	}
}
