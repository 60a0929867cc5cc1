// Stand-in for the Unity engine (UnityEngine): the assets the scripts hold (sprites, downloads).
namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class WWW
	{
	}
}
