using UnityEngine;

public class SeaWaterAnim : MonoBehaviour
{
	public static float waterSpeed;
	public static float ofs2Speed;

	public AudioSource MyWind;

	public void SetHighWater(bool HighWater)
	{
		throw new System.NotImplementedException("Weather, day and night, and the scenery");
	}

	public void ChangeQuality(int Quality)
	{
		throw new System.NotImplementedException("Weather, day and night, and the scenery");
	}
}
