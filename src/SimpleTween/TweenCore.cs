namespace SimpleTween
{
	/// <summary>
	/// A value change over duration seconds, begun after delay seconds. The blend goes linearly
	/// from 0 to 1 and ends at exactly 1, then the completion callback runs once.
	/// </summary>
	public abstract class Tween
	{
		protected float duration;
		protected float delay;
		protected float elapsed;
		protected Callback onCompleted;
		protected bool completed;

		public Tween() {}

		public Tween(float duration)
		{
			this.duration = duration;
		}

		public Tween OnCompleted(Callback callback)
		{
			onCompleted = callback;
			return this;
		}

		public Tween Delay(float seconds)
		{
			delay = seconds;
			return this;
		}

		/// <summary>
		/// Advances by deltaTime seconds; returns true once the tween has ended.
		/// </summary>
		public bool Update(float deltaTime)
		{
			if (completed)
			{
				return true;
			}
			if (delay > 0.0f)
			{
				delay -= deltaTime;
				if (delay > 0.0f)
				{
					return false;
				}
				// The time left over after the delay already counts toward the tween.
				deltaTime = -delay;
				delay = 0.0f;
			}
			elapsed += deltaTime;
			if (elapsed < duration)
			{
				SetValue(elapsed / duration);
				return false;
			}
			SetValue(1.0f);
			completed = true;
			if (onCompleted != null)
			{
				onCompleted();
			}
			return true;
		}

		protected abstract void SetValue(float blend);
	}
}
