using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
	/// <summary>
	/// Plays Unity's part: runs frames at a fixed time step from level 0, builds the level the game asks for,
	/// and takes typed commands for the player's taps and keys and for the scene's UI wiring.
	/// </summary>
	public static class Program
	{
		public const float Step = 0.02f;

		public static void Frame()
		{
			Engine.Frame(Step);
			if (Engine.requestedLevel == 1 && Engine.LoadRequestedLevel() == 1) Scene.Level1();
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !Engine.quit; i++) Frame();
		}

		public static void Main(string[] args)
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			Scene.Level0();
			Frames(1);
			string line;
			while (!Engine.quit && (line = Console.ReadLine()) != null)
			{
				try
				{
					Run(line);
				}
				catch (Exception e)
				{
					Console.WriteLine("! " + (e.InnerException ?? e).Message);
				}
			}
		}

		/// <summary>Runs one typed command.</summary>
		public static void Run(string line)
		{
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return;
			switch (words[0])
			{
				case "frames":
					Frames(int.Parse(words[1]));
					break;
				case "key":
					KeyCode key = (KeyCode)(int.TryParse(words[1], out int code) ? code : (int)Enum.Parse(typeof(KeyCode), words[1]));
					Engine.Press(key);
					Frame();
					Engine.Release(key);
					Frame();
					break;
				case "tap":
					Vector2 point = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
					Engine.mousePosition = point;
					Engine.Press(KeyCode.Mouse0);
					Engine.TouchDown(0, point);
					Frame();
					Engine.Release(KeyCode.Mouse0);
					Engine.TouchUp(0);
					Frame();
					break;
				case "call":
					object result = Call(words[1], words.Skip(2).ToArray());
					if (result != null) Console.WriteLine(Show(result));
					Frame();
					break;
				case "show":
					Console.WriteLine(Show(Follow(words[1])));
					break;
				case "texts":
					foreach (Text text in Object.FindObjectsOfType(typeof(Text)))
						if (text.text.Length > 0) Console.WriteLine(text.name + ": " + text.text);
					break;
				case "quit":
					Engine.quit = true;
					break;
				default:
					Console.WriteLine("commands: frames N | key NAME | tap X Y | call Type.Method args… | show Type.member… | texts | quit");
					break;
			}
		}

		static Type GameType(string name)
		{
			Type type = typeof(H_Core).Assembly.GetType(name);
			if (type == null) throw new ArgumentException("no type " + name);
			return type;
		}

		// The scene's instance of a component type, active or not.
		static object Instance(Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type)) return null;
			Object[] all = Resources.FindObjectsOfTypeAll(type);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>What a button, toggle, slider or input field wired to Type.Method does: calls it on the scene's instance (or statically) with the words converted to its parameter types.</summary>
		public static object Call(string target, string[] args)
		{
			int dot = target.LastIndexOf('.');
			Type type = GameType(target.Substring(0, dot));
			string name = target.Substring(dot + 1);
			MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
				.FirstOrDefault(m => m.Name == name && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length);
			if (method == null) throw new ArgumentException("no method " + target + " taking " + args.Length + " arguments");
			ParameterInfo[] parameters = method.GetParameters();
			object[] values = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
				values[i] = i < args.Length ? Convert(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
			return method.Invoke(method.IsStatic ? null : Instance(type), values);
		}

		static object Convert(string word, Type type)
		{
			if (type.IsEnum) return Enum.Parse(type, word);
			if (word == "null") return null;
			return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
		}

		/// <summary>Type.member.member…: a static member, or the scene instance's, followed through fields, properties and indexes.</summary>
		public static object Follow(string path)
		{
			string[] parts = path.Split('.');
			Type type = GameType(parts[0]);
			object value = Instance(type);
			for (int i = 1; i < parts.Length; i++)
			{
				string part = parts[i];
				int index = -1;
				if (part.EndsWith("]"))
				{
					index = int.Parse(part.Substring(part.IndexOf('[') + 1).TrimEnd(']'));
					part = part.Substring(0, part.IndexOf('['));
				}
				BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
				FieldInfo field = type.GetField(part, flags);
				PropertyInfo property = field == null ? type.GetProperty(part, flags) : null;
				if (field == null && property == null) throw new ArgumentException("no member " + part + " in " + type.Name);
				value = field != null ? field.GetValue(field.IsStatic ? null : value) : property.GetValue(property.GetMethod.IsStatic ? null : value);
				if (index >= 0) value = ((Array)value).GetValue(index);
				if (value == null) return null;
				type = value.GetType();
			}
			return value;
		}

		static string Show(object value)
		{
			if (value == null) return "null";
			if (value is int_z) return ((int_z)value).Get().ToString();
			if (value is Text) return ((Text)value).text;
			if (value is Object) return ((Object)value) ? ((Object)value).name : "null";
			if (value is Array) return "[" + string.Join(", ", ((Array)value).Cast<object>().Select(Show)) + "]";
			return System.Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
