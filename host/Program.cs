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
		/// <summary>
		/// A fixed step of 0.02 seconds makes 50 frames one second of game time, so "frames 50"
		/// plays one second.
		/// </summary>
		public const float Step = 0.02f;

		public static void Frame()
		{
			Engine.Frame(Step);
			// The level is built only after the frame in which the game asked for it, and only
			// when the engine reports level 1 loaded. Its objects first run on the following
			// frame.
			if (Engine.requestedLevel == 1 && Engine.LoadRequestedLevel() == 1) Scene.Level1();
		}

		public static void Frames(int count)
		{
			// Stops as soon as the game or a "quit" command ends the run, so any frames still to
			// go are dropped.
			for (int i = 0; i < count && !Engine.quit; i++) Frame();
		}

		public static void Main(string[] args)
		{
			// Every number typed or printed uses the invariant culture: "1.5" parses the same way
			// on any machine, and Show prints a dot.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			Scene.Level0();
			// One frame lets level 0's components start before the first command is read.
			Frames(1);
			string line = "";
			// line starts non-null so that a "quit" command (line still holds it) does not pause a
			// second time below.
			while (!Engine.quit && (line = Console.ReadLine()) != null)
			{
				try
				{
					Run(line);
				}
				catch (Exception e)
				{
					// Reflection wraps whatever an invoked game method throws, so the inner
					// exception carries the game's own message. A failing command is reported, and
					// the loop goes on.
					Console.WriteLine("! " + (e.InnerException ?? e).Message);
				}
			}
			// the end of the input: the player leaves the game
			if (line == null) Engine.ApplicationPause(true);
		}

		/// <summary>Runs one typed command.</summary>
		public static void Run(string line)
		{
			// Repeated spaces give no empty words, and a blank line does nothing.
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return;
			switch (words[0])
			{
				case "frames":
					// A missing or non-numeric count throws, and Main reports it.
					Frames(int.Parse(words[1]));
					break;
				case "key":
					// a number, a letter or digit (Unity's code is its lower-case character), or a name of the stand-in's KeyCode
					KeyCode key = (KeyCode)(int.TryParse(words[1], out int code) && words[1].Length > 1 ? code : words[1].Length == 1 ? char.ToLowerInvariant(words[1][0]) : (int)Enum.Parse(typeof(KeyCode), words[1]));
					Engine.Press(key);
					// Held for N frames (1 by default), then released with one more frame, so the
					// release is seen as a frame of its own.
					Frames(words.Length > 2 ? int.Parse(words[2]) : 1);
					Engine.Release(key);
					Frame();
					break;
				case "tap":
					// From and to are the same point with no frames of motion: press, one frame,
					// release, one frame.
					Drag(Point(words, 1), Point(words, 1), 0);
					break;
				case "drag":
					Drag(Point(words, 1), Point(words, 3), int.Parse(words[5]));
					break;
				case "call":
					// Everything after Type.Method is passed on as the method's arguments.
					object result = Call(words[1], words.Skip(2).ToArray());
					if (result != null) Console.WriteLine(Show(result));
					// A frame after the call lets its effects run, as after a real button press.
					Frame();
					break;
				case "show":
					Console.WriteLine(Show(Follow(words[1])));
					break;
				case "set":
					// The value is the rest of the line, so a text may hold spaces, but runs of
					// spaces collapse to one.
					Set(words[1], string.Join(" ", words.Skip(2)));
					break;
				case "texts":
					// Unity's FindObjectsOfType returns only active objects, so the texts of
					// closed windows are not listed. Empty texts are skipped.
					foreach (Text text in Object.FindObjectsOfType(typeof(Text)))
						if (text.text.Length > 0) Console.WriteLine(text.name + ": " + text.text);
					break;
				case "quit":
					// The game sees the pause before the loop stops, as when the player leaves.
					Engine.ApplicationPause(true);
					Engine.quit = true;
					break;
				default:
					Console.WriteLine("commands: frames N | key NAME [N] | tap X Y | drag X1 Y1 X2 Y2 N | call [Object/]Type.Method args… | show [Object/]Type.member… | set [Object/]Type.member… value | texts | quit");
					break;
			}
		}

		static Vector2 Point(string[] words, int at)
		{
			return new Vector2(float.Parse(words[at]), float.Parse(words[at + 1]));
		}

		/// <summary>A touch and mouse press at one point, moved over some frames to another, released.</summary>
		public static void Drag(Vector2 from, Vector2 to, int frames)
		{
			// The pointer is placed before the press, so the first frame sees the press at the
			// start point.
			Engine.mousePosition = from;
			Engine.Press(KeyCode.Mouse0);
			Engine.TouchDown(0, from);
			Frame();
			for (int i = 1; i <= frames; i++)
			{
				// Linear steps: from (0,0) to (100,50) over 5 frames gives (20,10) on frame 1 and
				// (100,50) on frame 5. With 0 frames the loop never runs, so nothing divides by
				// zero.
				Engine.mousePosition = (Vector3)from + (Vector3)((to - from) * ((float)i / frames));
				Engine.TouchMove(0, Engine.mousePosition);
				Frame();
			}
			// Released where the pointer ended: the end point, or the start for a tap.
			Engine.Release(KeyCode.Mouse0);
			Engine.TouchUp(0);
			Frame();
		}

		static Type GameType(string name)
		{
			// Types are looked up only in the game's assembly, by full name.
			Type type = typeof(H_Core).Assembly.GetType(name);
			if (type == null) throw new ArgumentException("no type " + name);
			return type;
		}

		// The scene's instance of a component type, active or not; with an object's name, the one on that object (an active one first).
		static object Instance(Type type, string objectName)
		{
			// Only components have a scene instance. For other types only static members can be
			// reached.
			if (!typeof(Component).IsAssignableFrom(type)) return null;
			Object[] all = Resources.FindObjectsOfTypeAll(type);
			// With no object name, the first object Unity returns is taken. Name the object when a
			// type sits on several.
			if (objectName == null) return all.Length > 0 ? all[0] : null;
			// OrderBy sorts false before true and is stable, so active objects come first and
			// their found order is kept.
			Component named = all.Cast<Component>().Where(c => c.name == objectName).OrderBy(c => !c.gameObject.activeInHierarchy).FirstOrDefault();
			if (named == null) throw new ArgumentException("no " + type.Name + " on " + objectName);
			return named;
		}

		// Object/Type…: the object's name, and what follows it.
		static string Target(string target, out string objectName)
		{
			// The last slash ends the object name, so the name itself may hold slashes. With no
			// slash, slash is -1 and the whole string is kept.
			int slash = target.LastIndexOf('/');
			objectName = slash >= 0 ? target.Substring(0, slash) : null;
			return target.Substring(slash + 1);
		}

		/// <summary>What a button, toggle, slider or input field wired to Type.Method does: calls it on the scene's instance (or statically) with the words converted to its parameter types.</summary>
		public static object Call(string target, string[] args)
		{
			target = Target(target, out string objectName);
			// The last dot ends the type name, so a namespace's dots stay in it.
			int dot = target.LastIndexOf('.');
			Type type = GameType(target.Substring(0, dot));
			string name = target.Substring(dot + 1);
			// The first method of that name whose required parameter count is at most the number
			// of words and whose total is at least it. For example, Foo(int a, int b = 2) accepts
			// one or two words.
			MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
				.FirstOrDefault(m => m.Name == name && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length);
			if (method == null) throw new ArgumentException("no method " + target + " taking " + args.Length + " arguments");
			ParameterInfo[] parameters = method.GetParameters();
			object[] values = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
				values[i] = i < args.Length ? Convert(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
			return method.Invoke(method.IsStatic ? null : Instance(type, objectName), values);
		}

		static object Convert(string word, Type type)
		{
			// Enums parse by name or by number, before "null" is checked.
			if (type.IsEnum) return Enum.Parse(type, word);
			if (word == "null") return null;
			// "true", "3" and "1.5" convert the same way on any culture.
			return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
		}

		/// <summary>Type.member.member…: a static member, or the scene instance's, followed through fields, properties and indexes (and a point of the world's .onScreen).</summary>
		public static object Follow(string path)
		{
			return Follow(path, out _, out _);
		}

		// …and the last member with the value that holds it.
		static object Follow(string path, out object owner, out MemberInfo member)
		{
			string[] parts = Target(path, out string objectName).Split('.');
			Type type = GameType(parts[0]);
			object value = Instance(type, objectName);
			owner = null;
			member = null;
			for (int i = 1; i < parts.Length; i++)
			{
				string part = parts[i];
				int index = -1;
				if (part.EndsWith("]"))
				{
					// "Items[2]" reads member Items, then its element 2. Only one index is allowed
					// per part.
					index = int.Parse(part.Substring(part.IndexOf('[') + 1).TrimEnd(']'));
					part = part.Substring(0, part.IndexOf('['));
				}
				// a point of the world, where the current camera shows it on the screen (in pixels): where a player sees it and taps
				if (part == "onScreen" && value is Vector3 point)
				{
					// WorldToScreenPoint gives pixels, so the x and y can be fed straight to "tap
					// X Y".
					value = H_camera.CurCamera.GetComponent<Camera>().WorldToScreenPoint(point);
					continue;
				}
				BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
				// Fields are looked up before properties, private ones included.
				FieldInfo field = type.GetField(part, flags);
				PropertyInfo property = field == null ? type.GetProperty(part, flags) : null;
				if (field == null && property == null) throw new ArgumentException("no member " + part + " in " + type.Name);
				owner = value;
				member = (MemberInfo)field ?? property;
				// Static members are read with no target, so a path works even when the type has
				// no scene instance.
				value = field != null ? field.GetValue(field.IsStatic ? null : value) : property.GetValue(property.GetMethod.IsStatic ? null : value);
				// Only arrays can be indexed; another collection fails the cast.
				if (index >= 0) value = ((Array)value).GetValue(index);
				if (value == null)
				{
					// a member that holds nothing before the path's end: nothing to set
					if (i < parts.Length - 1) member = null;
					return null;
				}
				// The next member is looked up on the runtime type, so a subclass's members are
				// reachable.
				type = value.GetType();
			}
			return value;
		}

		/// <summary>What a slider, toggle, dropdown or input field holds: sets the field or property at the end of the path to the word, converted to its type.</summary>
		public static void Set(string path, string word)
		{
			// an array's element: set in the array the path before its index holds
			if (path.EndsWith("]"))
			{
				int open = path.LastIndexOf('[');
				// The array is a reference, so SetValue writes into the array the game holds.
				Array items = (Array)Follow(path.Substring(0, open));
				items.SetValue(Convert(word, items.GetType().GetElementType()), int.Parse(path.Substring(open + 1).TrimEnd(']')));
				return;
			}
			// Set needs the member and the object that holds it, not the value.
			Follow(path, out object owner, out MemberInfo member);
			if (member is FieldInfo field) field.SetValue(field.IsStatic ? null : owner, Convert(word, field.FieldType));
			else if (member is PropertyInfo property) property.SetValue(property.SetMethod.IsStatic ? null : owner, Convert(word, property.PropertyType));
			else throw new ArgumentException("no member to set in " + path);
		}

		static string Show(object value)
		{
			if (value == null) return "null";
			// int_z is shown through its Get().
			if (value is int_z) return ((int_z)value).Get().ToString();
			if (value is Text) return ((Text)value).text;
			// Unity's bool operator counts a destroyed object as null.
			if (value is Object) return ((Object)value) ? ((Object)value).name : "null";
			// Elements are shown one by one, so nested arrays and int_z elements print readably.
			if (value is Array) return "[" + string.Join(", ", ((Array)value).Cast<object>().Select(Show)) + "]";
			return System.Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
