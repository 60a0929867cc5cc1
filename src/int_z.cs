/*
 * Wraps an int with get and set, arithmetic operators, and saving or loading one text line through
 * streams; the name argument is ignored.
 */
using System.IO;

[System.Serializable]
public class int_z
{
	public int value;

	public int_z(int value, string name)
	{
		this.value = value;
	}

	public int Get()
	{
		return value;
	}

	public void Set(int value)
	{
		this.value = value;
	}

	/// <summary>
	/// The operators return new objects, so x += 1 rebinds x and leaves other references to the old
	/// object unchanged.
	/// </summary>
	public static int_z operator +(int_z a, int b)
	{
		return new int_z(a.value + b, string.Empty);
	}

	public static int_z operator -(int_z a, int b)
	{
		return new int_z(a.value - b, string.Empty);
	}

	public static int_z operator -(int_z a, int_z b)
	{
		return a - b.value;
	}

	public static int_z operator ++(int_z a)
	{
		return a + 1;
	}

	public void Save(StreamWriter file)
	{
		file.WriteLine(value);
	}

	public void Load(StreamReader file)
	{
		// A missing or non-numeric line makes int.Parse throw.
		value = int.Parse(file.ReadLine());
	}
}
