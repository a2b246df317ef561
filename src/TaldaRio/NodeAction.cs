using System;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>A timed change run on a Node: Node.RunAction calls Start, then Step every frame until IsDone.</summary>
	public abstract class NodeAction
	{
		public Node Target;
		public bool IsDone;
		/// <summary>Object the action changes instead of the target node, when set.</summary>
		public GameObject GameObject;
		public Interpolator Interpolator;
		public float Duration;
		public float Elapsed;

		private Action<NodeAction> onFinish;
		private Action<NodeAction> onUpdate;

		protected NodeAction(float duration = 0, Interpolator interpolator = null)
		{
			Duration = duration;
			Interpolator = interpolator;
		}

		protected Transform Subject
		{
			get { return GameObject != null ? GameObject.transform : Target.transform; }
		}

		public NodeAction OnFinish(Action<NodeAction> callback)
		{
			onFinish += callback;
			return this;
		}

		public NodeAction OnUpdate(Action<NodeAction> callback)
		{
			onUpdate += callback;
			return this;
		}

		public virtual void Start(Node target)
		{
			Target = target;
			IsDone = false;
			Elapsed = 0;
		}

		/// <summary>Timed actions tween by default; the composite and instant ones step their own way.</summary>
		public virtual void Step(float dt)
		{
			Elapsed += dt;
			float t = Duration > 0 ? Mathf.Clamp01(Elapsed / Duration) : 1;
			Apply(Interpolator != null ? Interpolator.Evaluate(t) : t);
			if (onUpdate != null)
			{
				onUpdate(this);
			}
			if (t >= 1)
			{
				Finish();
			}
		}

		/// <summary>k: eased progress (0 at start, 1 at end).</summary>
		protected virtual void Apply(float k)
		{
		}

		protected void Finish()
		{
			IsDone = true;
			if (onFinish != null)
			{
				onFinish(this);
			}
		}
	}
}
