// Stand-in for LeanTween (the tweening library): linear tweens of a GameObject's position and scale, and delayed
// calls, advanced every frame by a runner component on a GameObject of its own, made on first use.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween
{
	static LeanTweenRunner runner;

	static LTDescr Push(GameObject gameObject, LTDescr.Kind kind, Vector3 to, float time)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("~LeanTween");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTweenRunner>();
		}
		LTDescr tween = new LTDescr(gameObject ?? runner.gameObject, kind, to, time);
		runner.tweens.Add(tween);
		return tween;
	}

	public static LTDescr move(GameObject gameObject, Vector2 to, float time)
	{
		return Push(gameObject, LTDescr.Kind.Move, new Vector3(to.x, to.y, gameObject.transform.position.z), time);
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		return Push(gameObject, LTDescr.Kind.Scale, to, time);
	}

	public static LTDescr delayedCall(float delayTime, Action callback)
	{
		return delayedCall(null, delayTime, callback);
	}

	public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
	{
		return Push(gameObject, LTDescr.Kind.Call, Vector3.zero, delayTime).setOnComplete(callback);
	}

	public static void cancel(GameObject gameObject)
	{
		if (runner != null) runner.tweens.RemoveAll(t => t.target == gameObject);
	}
}

public class LTDescr
{
	internal enum Kind
	{
		Move,
		Scale,
		Call
	}

	internal readonly GameObject target;
	readonly Kind kind;
	readonly Vector3 to;
	readonly float time;
	Vector3 from;
	float passed;
	bool started;
	internal bool useEstimatedTime;
	internal Action onComplete;

	internal LTDescr(GameObject target, Kind kind, Vector3 to, float time)
	{
		this.target = target;
		this.kind = kind;
		this.to = to;
		this.time = time;
	}

	public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
	{
		useEstimatedTime = useUnScaledTime;
		return this;
	}

	public LTDescr setUseEstimatedTime(bool useEstimatedTime)
	{
		this.useEstimatedTime = useEstimatedTime;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	// Moves the tween on by dt seconds; true when it has reached its end.
	internal bool Advance(float dt)
	{
		Transform t = target.transform;
		if (!started)
		{
			started = true;
			from = kind == Kind.Move ? t.position : t.localScale;
		}
		passed += dt;
		float ratio = time > 0 ? Mathf.Clamp01(passed / time) : 1;
		Vector3 value = from + (to - from) * ratio;
		if (kind == Kind.Move) t.position = value;
		else if (kind == Kind.Scale) t.localScale = value;
		return ratio >= 1;
	}
}

class LeanTweenRunner : MonoBehaviour
{
	/// <summary>
	/// The list grows without limit in this stub, unlike LeanTween, which keeps a fixed pool of
	/// tweens (400 unless LeanTween.init sets another size) and logs an error when it runs out of
	/// space.
	/// </summary>
	internal readonly List<LTDescr> tweens = new List<LTDescr>();

	void Update()
	{
		foreach (LTDescr tween in tweens.ToArray())
		{
			if (!tweens.Contains(tween)) continue;
			if (tween.target == null)
			{
				tweens.Remove(tween);
				continue;
			}
			if (tween.Advance(tween.useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime))
			{
				tweens.Remove(tween);
				if (tween.onComplete != null) tween.onComplete();
			}
		}
	}
}
