using UnityEngine;
using System.Collections.Generic;

public class TowarStartSetup_Load : MonoBehaviour
{
	public static TowarStartSetup_Load singletone;
	
	// стартовые товары новой игры: системный индекс товара и количество
	public int[] StartType = new int[0];
	public int[] StartCount = new int[0];
	
	void Awake()
	{
		singletone = this;
		
		// системный индекс товара - его столбец в строке ID таблицы ItemsList
		string[] ids = new string[0];
		foreach (string row in H_LoadText_CSV.LoadTextToArray("ItemsList")) {
			if (row.StartsWith("ID\t")) { ids = row.Split('\t'); break; }
		}
		
		// TowarStartSetup: ID товара и количество через табуляцию, по строке на товар
		List<int> types = new List<int>();
		List<int> counts = new List<int>();
		foreach (string row in H_LoadText_CSV.LoadTextToArray("TowarStartSetup")) {
			if (row.Length == 0) continue;
			string[] line = row.Split('\t');
			types.Add(System.Array.IndexOf(ids, line[0]) - 1);
			counts.Add(int.Parse(line[1]));
		}
		StartType = types.ToArray();
		StartCount = counts.ToArray();
	}
}
