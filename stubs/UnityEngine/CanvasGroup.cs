// Stand-in for the Unity engine (UnityEngine): CanvasGroup, the alpha and interactivity of a part of the UI.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true;
	}
}
