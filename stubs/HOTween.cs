// A small working replacement for HOTween: each tween waits its delay, calls OnStart, then eases a
// property or field of its target from its value at that moment to the end value, frame by frame,
// on a runner of its own in the scene. Values are eased field by field (Vector3, Quaternion, Color).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween {
	public enum EaseType { Linear, EaseOutQuart }

	public class TweenParms {
		internal string property;
		internal object endValue;
		internal EaseType ease;
		internal float delay;
		internal Action onStart;

		public TweenParms Prop(string name, object endValue) {
			property = name;
			this.endValue = endValue;
			return this;
		}

		public TweenParms Ease(EaseType ease) {
			this.ease = ease;
			return this;
		}

		public TweenParms Delay(float seconds) {
			delay = seconds;
			return this;
		}

		public TweenParms OnStart(Action callback) {
			onStart = callback;
			return this;
		}
	}

	public class HOTween : MonoBehaviour {
		class Tween {
			public object target;
			public float duration, time;
			public TweenParms parms;
			public object start;
		}

		List<Tween> tweens = new List<Tween>();

		public static void To(object target, float duration, TweenParms parms) {
			GameObject runner = GameObject.Find("HOTween") ?? new GameObject("HOTween");
			HOTween hotween = runner.GetComponent<HOTween>() ?? runner.AddComponent<HOTween>();
			hotween.tweens.Add(new Tween { target = target, duration = duration, parms = parms });
		}

		void Update() {
			foreach (Tween tween in tweens.ToArray()) {
				tween.time += Time.deltaTime;
				if (tween.time < tween.parms.delay) continue;
				PropertyInfo property = tween.target.GetType().GetProperty(tween.parms.property);
				FieldInfo field = tween.target.GetType().GetField(tween.parms.property);
				if (tween.start == null) {
					if (tween.parms.onStart != null) tween.parms.onStart();
					tween.start = property != null ? property.GetValue(tween.target) : field.GetValue(tween.target);
				}
				float k = Math.Min(1, (tween.time - tween.parms.delay) / tween.duration);
				if (tween.parms.ease == EaseType.EaseOutQuart) k = 1 - (float)Math.Pow(1 - k, 4);
				object value = lerp(tween.start, tween.parms.endValue, k);
				if (property != null) property.SetValue(tween.target, value);
				else field.SetValue(tween.target, value);
				if (tween.time - tween.parms.delay >= tween.duration) tweens.Remove(tween);
			}
		}

		static object lerp(object from, object to, float k) {
			if (from is float) return (float)from + ((float)to - (float)from) * k;
			object value = Activator.CreateInstance(from.GetType());
			foreach (FieldInfo field in from.GetType().GetFields()) {
				field.SetValue(value, lerp(field.GetValue(from), field.GetValue(to), k));
			}
			return value;
		}
	}
}
