/*
 * Builds easing curves from plain functions of t: two exponential instances plus bounce, back and
 * sine subclasses, each evaluated by NodeAction on its clamped progress.
 */
using System;

namespace TaldaRio
{
	/// <summary>Easing: maps linear progress t (0..1) to eased progress.</summary>
	public class Interpolator
	{
		/// <summary>
		/// Returns exactly 0 at t 0, since 2^-10 is about 0.001 rather than 0; Exp10Out likewise
		/// returns exactly 1 at the end.
		/// </summary>
		public static readonly Interpolator Exp10In = new Interpolator(t => t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1)));
		public static readonly Interpolator Exp10Out = new Interpolator(t => t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t));

		private readonly Func<float, float> ease;

		public Interpolator(Func<float, float> ease)
		{
			this.ease = ease;
		}

		public float Evaluate(float t)
		{
			return ease(t);
		}

		/// <summary>
		/// Four parabolic arcs whose peaks rise toward 1; at t 1 the last branch gives 7.5625 ×
		/// (0.125/2.75)² + 0.984375 = 1.
		/// </summary>
		static float Bounce(float t)
		{
			if (t < 1 / 2.75f) return 7.5625f * t * t;
			if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}

		public class BounceOut : Interpolator
		{
			public BounceOut() : base(Bounce) { }
		}

		public class BounceIn : Interpolator
		{
			public BounceIn() : base(t => 1 - Bounce(1 - t)) { }
		}

		public class BackOut : Interpolator
		{
			/// <summary>
			/// BackOut overshoots past 1 before settling, while BackIn first dips below 0; both
			/// reach exactly 1 at t 1, and a larger s gives a larger overshoot.
			/// </summary>
			public BackOut(float s = 1.70158f) : base(t => { t -= 1; return t * t * ((s + 1) * t + s) + 1; }) { }
		}

		public class BackIn : Interpolator
		{
			public BackIn(float s = 1.70158f) : base(t => t * t * ((s + 1) * t - s)) { }
		}

		public class Sin : Interpolator
		{
			/// <summary>
			/// Gives 0, 0.5 and 1 at t 0, 0.5 and 1.
			/// </summary>
			public Sin() : base(t => 0.5f * (1 - (float)Math.Cos(Math.PI * t))) { }
		}
	}
}
