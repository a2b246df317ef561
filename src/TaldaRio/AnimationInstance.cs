using System;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Shows the comma-separated sprite names of Frames at Fps (or lasts Duration), sends EventName at EventTime and MANAGER_NOTIFIES_ANIM_END_2D at the end.</summary>
	public class AnimationInstance : MonoBehaviour
	{
		public string Frames;
		public float Fps = 15;
		public float Duration = 1;
		public bool Loop;
		public string EventName;
		public float EventTime;

		public event Action<string, AnimationInstance> OnEvent;

		private string[] frames = new string[0];
		private float time;
		private bool eventSent;

		public bool IsPlaying { get; private set; }

		public float Length
		{
			get { return frames.Length > 0 ? frames.Length / Fps : Duration; }
		}

		public void Play()
		{
			frames = string.IsNullOrEmpty(Frames) ? new string[0] : Frames.Split(',');
			time = 0;
			eventSent = false;
			IsPlaying = true;
			ShowFrame();
		}

		void Update()
		{
			if (!IsPlaying)
			{
				return;
			}
			time += Time.deltaTime;
			if (!eventSent && !string.IsNullOrEmpty(EventName) && time >= EventTime)
			{
				eventSent = true;
				Send(EventName);
			}
			if (time >= Length)
			{
				if (Loop)
				{
					time -= Length;
					eventSent = false;
				}
				else
				{
					IsPlaying = false;
					time = Length;
					ShowFrame();
					Send(AnimationConstants.MANAGER_NOTIFIES_ANIM_END_2D);
					return;
				}
			}
			ShowFrame();
		}

		void ShowFrame()
		{
			tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
			if (sprite != null && frames.Length > 0)
			{
				sprite.SetSprite(frames[Mathf.Min(frames.Length - 1, (int)(time * Fps))].Trim());
			}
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
