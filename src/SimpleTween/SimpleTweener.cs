using System.Collections.Generic;
using UnityEngine;

namespace SimpleTween
{
	/// <summary>
	/// Runs every tween each frame in unscaled time, so fades go on while Time.timeScale is 0.
	/// Made on first use and kept across scene loads.
	/// </summary>
	public class SimpleTweener : MonoBehaviour
	{
		private static SimpleTweener instance;

		private List<Tween> tweens = new List<Tween>();

		/// <summary>
		/// Tweens a float from the getter's present value to end.
		/// </summary>
		public static Tween AddTween(Getter<float> getter, Setter<float> setter, float end, float duration)
		{
			Tween tween = new TweenFloat(setter, getter(), end, duration);
			GetInstance().tweens.Add(tween);
			return tween;
		}

		private static SimpleTweener GetInstance()
		{
			if (instance == null)
			{
				GameObject go = new GameObject("SimpleTweener");
				instance = go.AddComponent<SimpleTweener>();
				DontDestroyOnLoad(go);
			}
			return instance;
		}

		private void Update()
		{
			// A copy, since a completion callback may add new tweens.
			List<Tween> current = new List<Tween>(tweens);
			foreach (Tween tween in current)
			{
				if (tween.Update(Time.unscaledDeltaTime))
				{
					tweens.Remove(tween);
				}
			}
		}
	}
}
