/*
 * Typed tweens for float, int, Vector2, Vector3 and Color, each extending Tween, which drives them
 * through SetValue with a blend value. Each constructor stores the setter and both endpoints and
 * passes the duration to the base. It then pushes the start value to the setter straight away, so
 * the target jumps to start as soon as the tween is built. SetValue interpolates linearly as
 * start*(1-blend)+end*blend and hands the result to the setter.
 */
using UnityEngine;

namespace SimpleTween
{
    public class TweenFloat : Tween
    {
        protected Setter<float> setter;
        protected float startVal;
        protected float endVal;

        /// <summary>
        /// Leaves setter and endpoints at their defaults, so a setter must be assigned before
        /// SetValue runs.
        /// </summary>
        public TweenFloat() {}

        public TweenFloat(Setter<float> set, float start, float end, float duration) : base(duration)
        {
            setter = set;
            startVal = start;
            endVal = end;
            setter(start);
        }

        protected override void SetValue(float blend)
        {
            // Example: start 0, end 1 and blend 0.25 give 0*0.75 + 1*0.25 = 0.25.
            setter(startVal * (1f - blend) + endVal * blend);
        }
    }

    public class TweenInt : Tween
    {
        protected Setter<int> setter;
        /// <summary>
        /// The endpoints are kept as float, so the blend is computed before any rounding.
        /// </summary>
        protected float startVal;
        protected float endVal;

        public TweenInt() {}

        public TweenInt(Setter<int> set, int start, int end, float duration) : base(duration)
        {
            setter = set;
            startVal = start;
            endVal = end;
            setter(start);
        }

        protected override void SetValue(float blend)
        {
            // The cast truncates toward zero. From 0 to 10 at blend 0.55 gives 5.5, which is set
            // as 5, and -2.5 would become -2; the end value 10 appears only at blend 1.
            setter((int)(startVal * (1f - blend) + endVal * blend));
        }
    }

    public class TweenVector2 : Tween
    {
        protected Setter<Vector2> setter;
        protected Vector2 startVal;
        protected Vector2 endVal;

        public TweenVector2() {}

        public TweenVector2(Setter<Vector2> set, Vector2 start, Vector2 end, float duration) : base(duration)
        {
            setter = set;
            startVal = start;
            endVal = end;
            setter(start);
        }

        protected override void SetValue(float blend)
        {
            // Interpolation is per component, so (0,0) to (4,2) at blend 0.5 gives (2,1).
            setter(startVal * (1f - blend) + endVal * blend);
        }
    }

    public class TweenVector3 : Tween
    {
        protected Setter<Vector3> setter;
        protected Vector3 startVal;
        protected Vector3 endVal;

        public TweenVector3() {}

        public TweenVector3(Setter<Vector3> set, Vector3 start, Vector3 end, float duration) : base(duration)
        {
            setter = set;
            startVal = start;
            endVal = end;
            setter(start);
        }

        protected override void SetValue(float blend)
        {
            setter(startVal * (1f - blend) + endVal * blend);
        }
    }

    public class TweenColor : Tween
    {
        protected Setter<Color> setter;
        protected Color startVal;
        protected Color endVal;

        public TweenColor() {}

        public TweenColor(Setter<Color> set, Color start, Color end, float duration) : base(duration)
        {
            setter = set;
            startVal = start;
            endVal = end;
            setter(start);
        }

        protected override void SetValue(float blend)
        {
            // Each channel, alpha included, blends on its own: (0,0,0,0) to opaque white at 0.5
            // gives (0.5,0.5,0.5,0.5).
            setter(startVal * (1f - blend) + endVal * blend);
        }
    }
}
