using UnityEngine;

public class TowarStartSetup_Load : MonoBehaviour
{
	public static TowarStartSetup_Load singletone;
	
	// стартовые товары новой игры: системный индекс товара и количество
	public int[] StartType = new int[0];
	public int[] StartCount = new int[0];
	
	void Awake()
	{
		singletone = this;
	}
}
