/*
 * Times a 2D animation by frame deltas once Play is called, then raises the end event through
 * OnEvent after Length seconds unless Loop wraps the timer.
 */
using System;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Lasts Length seconds over its placeholder art (again and again with Loop), then sends MANAGER_NOTIFIES_ANIM_END_2D.</summary>
	public class AnimationInstance : MonoBehaviour
	{
		public float Length = 1;
		public bool Loop;

		public event Action<string, AnimationInstance> OnEvent;

		private float time;

		public bool IsPlaying { get; private set; }

		public void Play()
		{
			time = 0;
			IsPlaying = true;
		}

		void Update()
		{
			if (!IsPlaying)
			{
				return;
			}
			time += Time.deltaTime;
			if (time < Length)
			{
				return;
			}
			if (Loop)
			{
				// Subtracting Length keeps the overshoot (Length 1, time 1.03 becomes 0.03), so
				// repeated loops do not drift.
				time -= Length;
				return;
			}
			IsPlaying = false;
			Send(AnimationConstants.MANAGER_NOTIFIES_ANIM_END_2D);
		}

		internal void Send(string eventName)
		{
			if (OnEvent != null)
			{
				OnEvent(eventName, this);
			}
		}
	}
}
