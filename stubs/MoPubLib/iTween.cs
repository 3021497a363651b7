// Stands in for the iTween tweening plug-in: moves, scales, rotates and fades objects over time.
using System;
using System.Collections;
using UnityEngine;

namespace MoPubLib
{
	/// <summary>
	/// One running tween: a component added to the object it changes, removed when it ends.
	/// Positions, scales and rotations are local. Args: x/y/z, scale, alpha or amount, time, delay,
	/// easetype, looptype, ignoretimescale, oncomplete, oncompletetarget, oncompleteparams.
	/// </summary>
	public class iTween : MonoBehaviour
	{
		public enum EaseType { linear, easeInCubic, easeInQuint, easeInOutSine, easeInBack, easeOutBack }
		public enum LoopType { pingPong }

		enum Kind { Move, Scale, Rotate, Fade }

		Kind kind;
		Hashtable args;
		// A From tween jumps to the given value and returns to the current one.
		bool from, started, backwards;
		float elapsed;
		Vector3 startValue, endValue;
		Renderer[] renderers;
		float[] startAlphas, endAlphas;

		public static Hashtable Hash(params object[] keysAndValues)
		{
			Hashtable table = new Hashtable();
			for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
				table[keysAndValues[i]] = keysAndValues[i + 1];
			return table;
		}

		public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args, false); }
		public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args, false); }
		public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
		public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args, true); }
		public static void ScaleFrom(GameObject target, Vector3 scale, float time) { ScaleFrom(target, Hash("scale", scale, "time", time)); }
		public static void FadeTo(GameObject target, Hashtable args) { Launch(target, Kind.Fade, args, false); }
		public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }
		public static void FadeFrom(GameObject target, Hashtable args) { Launch(target, Kind.Fade, args, true); }
		// Rotation amounts are whole turns.
		public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args, false); }

		public static void Stop(GameObject target)
		{
			foreach (iTween tween in target.GetComponents<iTween>())
				tween.End();
		}

		static void Launch(GameObject target, Kind kind, Hashtable args, bool from)
		{
			iTween tween = target.AddComponent<iTween>();
			tween.kind = kind;
			tween.args = args;
			tween.from = from;
			if (from)
				tween.Begin();
		}

		float Number(string key, float fallback)
		{
			return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
		}

		void Begin()
		{
			started = true;
			// A starting tween takes over from a running one of the same kind on the object.
			foreach (iTween other in GetComponents<iTween>())
				if (other != this && other.enabled && other.started && other.kind == kind)
					other.End();
			switch (kind) {
			case Kind.Move:
				startValue = transform.localPosition;
				// Only x, y and z are read here; iTween's position and path arguments are ignored,
				// leaving the object where it is.
				endValue = new Vector3(Number("x", startValue.x), Number("y", startValue.y), Number("z", startValue.z));
				break;
			case Kind.Scale:
				startValue = transform.localScale;
				endValue = (Vector3)args["scale"];
				break;
			case Kind.Rotate:
				startValue = transform.localEulerAngles;
				endValue = startValue + new Vector3(Number("x", 0f), Number("y", 0f), Number("z", 0f)) * 360f;
				break;
			case Kind.Fade:
				renderers = GetComponentsInChildren<Renderer>();
				startAlphas = new float[renderers.Length];
				endAlphas = new float[renderers.Length];
				for (int i = 0; i < renderers.Length; i++) {
					startAlphas[i] = renderers[i].material.color.a;
					endAlphas[i] = Number("alpha", Number("amount", 0f));
				}
				break;
			}
			if (from) {
				Vector3 value = startValue;
				startValue = endValue;
				endValue = value;
				float[] alphas = startAlphas;
				startAlphas = endAlphas;
				endAlphas = alphas;
				Apply(0f);
			}
		}

		void Update()
		{
			elapsed += Equals(args["ignoretimescale"], true) ? Time.unscaledDeltaTime : Time.deltaTime;
			if (!started) {
				float delay = Number("delay", 0f);
				if (elapsed < delay)
					return;
				elapsed -= delay;
				Begin();
			}
			// With no time key, a tween here ends on its first running frame; iTween's own default
			// time is one second.
			float time = Number("time", 0f);
			float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
			Apply(Ease(backwards ? 1f - t : t));
			if (t < 1f)
				return;
			if (Equals(args["looptype"], LoopType.pingPong)) {
				elapsed -= time;
				backwards = !backwards;
				return;
			}
			End();
			if (args.ContainsKey("oncomplete")) {
				GameObject receiver = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
				if (args.ContainsKey("oncompleteparams"))
					receiver.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
				else
					receiver.SendMessage((string)args["oncomplete"]);
			}
		}

		void Apply(float eased)
		{
			if (kind == Kind.Fade) {
				for (int i = 0; i < renderers.Length; i++) {
					Material material = renderers[i].material;
					Color color = material.color;
					color.a = startAlphas[i] + (endAlphas[i] - startAlphas[i]) * eased;
					material.color = color;
				}
				return;
			}
			Vector3 value = startValue + (endValue - startValue) * eased;
			if (kind == Kind.Move)
				transform.localPosition = value;
			else if (kind == Kind.Scale)
				transform.localScale = value;
			else
				transform.localEulerAngles = value;
		}

		float Ease(float t)
		{
			const float overshoot = 1.70158f;
			// With no easetype this stub eases linearly, unlike iTween, whose default is
			// easeOutExpo; most of iTween's ease types are absent here.
			switch (args["easetype"] is EaseType ? (EaseType)args["easetype"] : EaseType.linear) {
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeInQuint: return t * t * t * t * t;
			case EaseType.easeInOutSine: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
			case EaseType.easeInBack: return t * t * ((overshoot + 1f) * t - overshoot);
			case EaseType.easeOutBack: t -= 1f; return t * t * ((overshoot + 1f) * t + overshoot) + 1f;
			}
			return t;
		}

		void End()
		{
			enabled = false;
			Destroy(this);
		}
	}
}
