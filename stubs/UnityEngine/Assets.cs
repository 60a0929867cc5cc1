// Stand-in for the Unity engine (UnityEngine): the assets the scripts hold (sprites, textures, text assets).
using System;

namespace UnityEngine
{
	public class Sprite : Object
	{
		internal Texture2D texture;
		internal Rect rect;
		internal Vector2 pivot;

		// The pivot is given 0..1 across the rect, as Unity takes it.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite sprite = new Sprite();
			sprite.texture = texture;
			sprite.rect = rect;
			sprite.pivot = pivot;
			return sprite;
		}
	}

	public class Texture : Object
	{
	}

	// No picture is decoded: a texture holds its size and the pixels set on it.
	public class Texture2D : Texture
	{
		readonly int widthValue, heightValue;
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			widthValue = width;
			heightValue = height;
			pixels = new Color[width * height];
		}

		public int width
		{
			get { return widthValue; }
		}

		public int height
		{
			get { return heightValue; }
		}

		public Color[] GetPixels()
		{
			return (Color[])pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			pixels = (Color[])colors.Clone();
		}

		// Sends the pixels to the graphics card in Unity; the stand-in has none, its pixels are already current.
		public void Apply()
		{
		}

		internal override Object Copy()
		{
			Texture2D copy = (Texture2D)base.Copy();
			copy.pixels = (Color[])pixels.Clone();
			return copy;
		}

		// A blank texture for an image file: the size from a PNG's header, else Unity's 8 by 8 stand-in picture.
		internal static Texture2D FromImage(string name, byte[] bytes)
		{
			bool png = bytes != null && bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
			Texture2D texture = png ? new Texture2D(BigEndian(bytes, 16), BigEndian(bytes, 20)) : new Texture2D(8, 8);
			texture.name = name;
			return texture;
		}

		static int BigEndian(byte[] bytes, int at)
		{
			return (bytes[at] << 24) | (bytes[at + 1] << 16) | (bytes[at + 2] << 8) | bytes[at + 3];
		}
	}

	public class TextAsset : Object
	{
		readonly string textValue;

		internal TextAsset(string name, string text)
		{
			this.name = name;
			textValue = text;
		}

		public string text
		{
			get { return textValue; }
		}
	}
}
