/*
 * Applies the serialized colour to the required Image component on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class Mobile_color : BaseMonoBehaviour
{
	[SerializeField]
	private Color color;

	protected void Awake()
	{
		GetComponent<Image>().color = color;
	}
}
