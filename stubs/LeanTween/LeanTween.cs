// Stand-in for LeanTween (LeanTween, LTDescr, LeanTweenType): real tweens of a GameObject's transform
// over the simulated clock, with the eases, delay, ping-pong, repeat, from, unscaled time and
// onComplete the scripts use. A hidden MonoBehaviour on a DontDestroyOnLoad GameObject drives them
// each frame, as LeanTween does; it is made on first use and made anew after the host's Boot.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	linear,
	easeInSine, easeOutSine, easeInOutSine,
	easeOutCirc,
	easeOutBounce,
	easeInBack, easeOutBack,
	easeShake,
}

public class LTDescr
{
	internal enum Kind { Move, MoveX, MoveY, MoveLocal, MoveLocalX, MoveLocalY, Scale, ScaleY, RotateZ, RotateAround }
	enum Loop { Once, Clamp, PingPong }

	internal GameObject target;
	internal Kind kind;
	internal Vector3 to;
	Vector3 from;
	bool fromSet, started;
	Vector3 axis;          // rotateAround
	Vector3 origEuler;     // rotateAround
	float time, delay, passed;
	float direction = 1f;
	int loopCount;
	Loop loop = Loop.Once;
	bool estimatedTime;
	LeanTweenType ease = LeanTweenType.linear;
	internal bool paused, finished;

	public Action onComplete;

	internal LTDescr(GameObject target, Kind kind, Vector3 to, float time)
	{
		this.target = target;
		this.kind = kind;
		this.to = to;
		this.time = time > 0f ? time : 0f;
	}

	internal LTDescr Axis(Vector3 a) { axis = a; return this; }

	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setDelay(float seconds) { delay = seconds; return this; }
	public LTDescr setUseEstimatedTime(bool useEstimatedTime) { estimatedTime = useEstimatedTime; return this; }
	public LTDescr setOnComplete(Action callback) { onComplete = callback; return this; }

	// Back and forth for ever, unless setRepeat gives a count (each way counts one).
	public LTDescr setLoopPingPong()
	{
		loop = Loop.PingPong;
		if (loopCount == 0) loopCount = -1;
		return this;
	}

	// Runs the tween this many times (-1: for ever); without ping-pong each run starts again from the start.
	public LTDescr setRepeat(int repeat)
	{
		loopCount = repeat;
		if (loop == Loop.Once && (repeat > 1 || repeat < 0)) loop = Loop.Clamp;
		return this;
	}

	public LTDescr setFrom(Vector3 fromValue)
	{
		from = fromValue;
		fromSet = true;
		return this;
	}

	// One frame of dt seconds (scaled and unscaled given; the tween picks). True once finished.
	internal bool Step(float scaledDt, float unscaledDt)
	{
		if (paused) return false;
		float dt = estimatedTime ? unscaledDt : scaledDt;
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f) return false;
			dt = -delay;
			delay = 0f;
		}
		if (!started)
		{
			started = true;
			if (!fromSet) from = Current();
			if (kind == Kind.RotateZ) to.x = ClosestRot(from.x, to.x);
			if (kind == Kind.RotateAround) { origEuler = target.transform.eulerAngles; from = Vector3.zero; }
		}
		passed += dt * direction;
		bool end = direction > 0f ? passed >= time : passed <= 0f;
		if (!end) { Apply(time > 0f ? passed / time : 1f); return false; }

		Apply(direction > 0f ? 1f : 0f);
		if (loop == Loop.Once || loopCount == 1) return true;
		if (loopCount > 1) loopCount--;
		if (loop == Loop.PingPong) { passed = direction > 0f ? time : 0f; direction = -direction; }
		else passed = 0f;
		return false;
	}

	Vector3 Current()
	{
		Transform t = target.transform;
		switch (kind)
		{
			case Kind.Move: return t.position;
			case Kind.MoveX: return new Vector3(t.position.x, 0f, 0f);
			case Kind.MoveY: return new Vector3(t.position.y, 0f, 0f);
			case Kind.MoveLocal: return t.localPosition;
			case Kind.MoveLocalX: return new Vector3(t.localPosition.x, 0f, 0f);
			case Kind.MoveLocalY: return new Vector3(t.localPosition.y, 0f, 0f);
			case Kind.Scale: return t.localScale;
			case Kind.ScaleY: return new Vector3(t.localScale.y, 0f, 0f);
			case Kind.RotateZ: return new Vector3(t.eulerAngles.z, 0f, 0f);
			default: return Vector3.zero;
		}
	}

	void Apply(float ratio)
	{
		float k = Ease(ease, ratio);
		Vector3 v = from + (to - from) * k;
		Transform t = target.transform;
		switch (kind)
		{
			case Kind.Move: t.position = v; break;
			case Kind.MoveX: { Vector3 p = t.position; t.position = new Vector3(v.x, p.y, p.z); } break;
			case Kind.MoveY: { Vector3 p = t.position; t.position = new Vector3(p.x, v.x, p.z); } break;
			case Kind.MoveLocal: t.localPosition = v; break;
			case Kind.MoveLocalX: { Vector3 p = t.localPosition; t.localPosition = new Vector3(v.x, p.y, p.z); } break;
			case Kind.MoveLocalY: { Vector3 p = t.localPosition; t.localPosition = new Vector3(p.x, v.x, p.z); } break;
			case Kind.Scale: t.localScale = v; break;
			case Kind.ScaleY: { Vector3 s = t.localScale; t.localScale = new Vector3(s.x, v.x, s.z); } break;
			case Kind.RotateZ: { Vector3 e = t.eulerAngles; t.eulerAngles = new Vector3(e.x, e.y, v.x); } break;
			case Kind.RotateAround: t.eulerAngles = origEuler + axis * v.x; break;
		}
	}

	// The target angle taken the short way round from the start, as LeanTween does.
	static float ClosestRot(float from, float to)
	{
		float minusWhole = to - 360f, plusWhole = to + 360f;
		float d = Math.Abs(to - from), dm = Math.Abs(minusWhole - from), dp = Math.Abs(plusWhole - from);
		if (d < dm && d < dp) return to;
		return dm < dp ? minusWhole : plusWhole;
	}

	// The eased fraction (0 at the start, 1 at the end; back overshoots, shake returns to 0).
	internal static float Ease(LeanTweenType e, float t)
	{
		const float PI = (float)Math.PI;
		const float s = 1.70158f;
		switch (e)
		{
			case LeanTweenType.easeInSine: return 1f - (float)Math.Cos(t * PI / 2f);
			case LeanTweenType.easeOutSine: return (float)Math.Sin(t * PI / 2f);
			case LeanTweenType.easeInOutSine: return (1f - (float)Math.Cos(t * PI)) / 2f;
			case LeanTweenType.easeOutCirc: return (float)Math.Sqrt(Math.Max(0f, 1f - (t - 1f) * (t - 1f)));
			case LeanTweenType.easeOutBounce: return BounceOut(t);
			case LeanTweenType.easeInBack: return t * t * ((s + 1f) * t - s);
			case LeanTweenType.easeOutBack: { float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
			case LeanTweenType.easeShake: return (float)Math.Sin(t * 2f * PI);   // out to the end value, back past the start, home
			default: return t;
		}
	}

	static float BounceOut(float t)
	{
		const float n = 7.5625f, d = 2.75f;
		if (t < 1f / d) return n * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
		t -= 2.625f / d;
		return n * t * t + 0.984375f;
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static GameObject driver;

	// The hidden driver: made on first use, and anew (with no old tweens) once the host's Boot destroyed it.
	internal class Driver : MonoBehaviour
	{
		void Update() { LeanTween.Update(); }
	}

	static LTDescr Add(GameObject gameObject, LTDescr.Kind kind, Vector3 to, float time)
	{
		if (driver == null)
		{
			tweens.Clear();
			driver = new GameObject("~LeanTween");
			UnityEngine.Object.DontDestroyOnLoad(driver);
			driver.AddComponent<Driver>();
		}
		LTDescr d = new LTDescr(gameObject, kind, to, time);
		tweens.Add(d);
		return d;
	}

	static void Update()
	{
		float dt = Time.deltaTime, udt = Time.unscaledDeltaTime;
		foreach (LTDescr d in tweens.ToArray())
		{
			if (d.finished) continue;
			if (d.target == null) { d.finished = true; tweens.Remove(d); continue; }   // its object is gone
			bool done;
			try { done = d.Step(dt, udt); }
			catch (Exception e) { Debug.Log("LeanTween: " + e); done = true; }
			if (!done) continue;
			d.finished = true;
			tweens.Remove(d);
			if (d.onComplete == null) continue;
			try { d.onComplete(); }
			catch (Exception e) { Debug.Log("LeanTween: exception in onComplete: " + e); }
		}
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.Move, to, time); }
	public static LTDescr moveX(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.MoveX, new Vector3(to, 0f, 0f), time); }
	public static LTDescr moveY(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.MoveY, new Vector3(to, 0f, 0f), time); }
	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.MoveLocal, to, time); }
	public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.MoveLocalX, new Vector3(to, 0f, 0f), time); }
	public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.MoveLocalY, new Vector3(to, 0f, 0f), time); }
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.Scale, to, time); }
	public static LTDescr scaleY(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.ScaleY, new Vector3(to, 0f, 0f), time); }
	public static LTDescr rotateZ(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.RotateZ, new Vector3(to, 0f, 0f), time); }

	// Turns the object by add degrees about axis (from where it stands at the start).
	public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
	{
		return Add(gameObject, LTDescr.Kind.RotateAround, new Vector3(add, 0f, 0f), time).Axis(axis);
	}

	// Stops every tween of the object where it stands; no onComplete.
	public static void cancel(GameObject gameObject)
	{
		foreach (LTDescr d in tweens.ToArray())
			if ((object)d.target == (object)gameObject) { d.finished = true; tweens.Remove(d); }
	}

	public static void pause(GameObject gameObject)
	{
		foreach (LTDescr d in tweens) if ((object)d.target == (object)gameObject) d.paused = true;
	}

	public static void resume(GameObject gameObject)
	{
		foreach (LTDescr d in tweens) if ((object)d.target == (object)gameObject) d.paused = false;
	}

	// True while the object has a tween not yet finished (a paused one counts).
	public static bool isTweening(GameObject gameObject)
	{
		if (driver == null) return false;
		foreach (LTDescr d in tweens) if ((object)d.target == (object)gameObject && !d.finished) return true;
		return false;
	}
}
