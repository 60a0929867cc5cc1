// Stand-in for HUDFPS (the community frames-per-second counter): counts the frames over each interval of real
// time and keeps the rate in fps; nothing is drawn.
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	public float fps;

	float elapsed;
	int frames;

	void Update()
	{
		elapsed += Time.unscaledDeltaTime;
		frames++;
		if (elapsed >= updateInterval)
		{
			fps = frames / elapsed;
			elapsed = 0;
			frames = 0;
		}
	}
}
