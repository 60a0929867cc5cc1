using UnityEngine;

public class H_Achieves : MonoBehaviour
{
	// 0..11 - счётчики достижений, дальше - значения, которые хранятся в сейве вместе с ними
	public enum AchType
	{
		Medium_Morale = 12,
		Medium_AumIndex = 13
	}
	
	public static int_z[] AchValue = new int_z[14];
	
	public static void UnlockAchieve(int index, bool full = false)
	{
		Social.ReportProgress("achievement_" + index, 100.0, (bool success) => { Debug.Log("achievement " + index + " reported: " + success); });
	}
}
