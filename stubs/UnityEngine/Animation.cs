// Stand-in for the Unity engine (UnityEngine): Animation and its named states, holding their settings; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		// The state of the named clip; the stand-in has no clip data, so a state is made when first asked for.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!states.TryGetValue(name, out state))
				{
					state = new AnimationState();
					states[name] = state;
				}
				return state;
			}
		}

		public bool Play()
		{
			return true;
		}
	}

	public class AnimationState
	{
		public float speed = 1f;
		public float time;
		public WrapMode wrapMode;
		// The clip's length in seconds, as a host gives it; 0 with no clip.
		public float length;
	}

	public enum WrapMode
	{
		Default = 0,
		Loop = 2
	}
}
