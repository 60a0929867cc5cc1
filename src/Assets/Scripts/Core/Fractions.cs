using UnityEngine;

public static class Fractions
{
	// отношение каждой из 9 фракций к игроку
	public static int_z[] Frac2Player = new int_z[9];
	
	public static void ChangeFrac2Player(int Fraction, int Points)
	{
		Frac2Player[Fraction].Set(Frac2Player[Fraction].Get() + Points);
	}
}
