// Stand-in for the Unity engine (UnityEngine): WWW, which reads file:// addresses; any other gives nothing (no network).
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// There is no error property. A missing file just leaves no bytes, where Unity's WWW reports
	/// it in error.
	/// </summary>
	public class WWW : IDisposable
	{
		byte[] bytes = new byte[0];
		readonly string url;

		// Done at once: the file is read here.
		public WWW(string url)
		{
			this.url = url;
			if (!url.StartsWith("file://")) return;
			string path = url.Substring("file://".Length).Replace('\\', Path.DirectorySeparatorChar);
			if (File.Exists(path)) bytes = File.ReadAllBytes(path);
		}

		public bool isDone
		{
			get { return true; }
		}

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(bytes); }
		}

		// A blank texture of the image's size; Unity's 8 by 8 stand-in picture when there is no image.
		public Texture2D texture
		{
			get { return Texture2D.FromImage(Path.GetFileNameWithoutExtension(url), bytes); }
		}

		// What was read is let go.
		public void Dispose()
		{
			bytes = new byte[0];
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s).Replace("%20", "+");
		}
	}
}
