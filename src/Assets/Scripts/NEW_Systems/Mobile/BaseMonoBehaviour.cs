/*
 * Empty MonoBehaviour subclass with no members; RectTransformMonoBehaviour derives from it.
 */
using UnityEngine;

public class BaseMonoBehaviour : MonoBehaviour
{
}
