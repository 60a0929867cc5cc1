/*
 * Scrolls the sea material's main and detail textures in each Update at the shared static speeds,
 * plays the wind at full or half sound volume, and swaps the renderer's material by quality.
 */
using UnityEngine;

public class SeaWaterAnim : MonoBehaviour
{
	public static float waterSpeed;
	public static float ofs2Speed;

	public AudioSource MyWind;
	// материалы воды по качеству: 0, 1 - мобильные, 2 - PC
	public Material[] QualityMaterials;

	Vector2 offset1;
	Vector2 offset2;

	public void SetHighWater(bool HighWater)
	{
		MyWind.volume = HighWater ? H_Settings.VolumeSnd : H_Settings.VolumeSnd * 0.5f;
	}

	public void ChangeQuality(int Quality)
	{
		// H_Settings sends the mobile sea quality 0 or 1 and the PC sea always 1.
		GetComponent<Renderer>().material = QualityMaterials[Quality];
	}

	void Update()
	{
		// Offsets keep growing; with waterSpeed 1 the main texture moves 0.01 UV per second.
		offset1.x += waterSpeed * 0.01f * Time.deltaTime;
		offset2.y += ofs2Speed * 0.01f * Time.deltaTime;
		Material water = GetComponent<Renderer>().material;
		water.SetTextureOffset("_MainTex", offset1);
		water.SetTextureOffset("_DetailAlbedoMap", offset2);
	}
}
