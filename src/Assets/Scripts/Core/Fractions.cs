using UnityEngine;

public static class Fractions
{
	// отношение каждой из 9 фракций к игроку
	public static int_z[] Frac2Player = new int_z[9];
	
	// Fraction - как у кораблей: +100 - её вражеская сторона, +200 - союзная
	public static void ChangeFrac2Player(int Fraction, int Points)
	{
		Fraction %= 100;
		Frac2Player[Fraction].Set(Frac2Player[Fraction].Get() + Points);
	}
}
