using System;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Plays a copy of a manager animation under this object and passes its events on through OnTriggerEvent.</summary>
	public class AnimationPlayer : MonoBehaviour
	{
		public event Action<string, AnimationInstance> OnTriggerEvent;

		private GameObject root;

		public string CurrentAnimationKey { get; private set; }
		public AnimationInstance CurrentAnimInstance { get; private set; }

		/// <summary>False if the manager has no such animation.</summary>
		public bool PlayAnimation(string key)
		{
			if (!GameClient.Instance.AnimManager.HasAnimation(key))
			{
				return false;
			}
			StopAnimation(false);
			root = Begin(key, transform);
			return true;
		}

		/// <summary>Plays an animation inside the current one (which keeps showing); false if none.</summary>
		public bool PlayChildAnimation(string key)
		{
			if (root == null)
			{
				return PlayAnimation(key);
			}
			if (!GameClient.Instance.AnimManager.HasAnimation(key))
			{
				return false;
			}
			Begin(key, CurrentAnimInstance.transform);
			return true;
		}

		public bool IsPlaying(string key)
		{
			return root != null && CurrentAnimationKey == key && CurrentAnimInstance.IsPlaying;
		}

		/// <summary>With notify the end event is sent first.</summary>
		public void StopAnimation(bool notify = true)
		{
			if (root == null)
			{
				return;
			}
			if (notify)
			{
				CurrentAnimInstance.Send(AnimationConstants.MANAGER_NOTIFIES_ANIM_END_2D);
			}
			Destroy(root);
			root = null;
			CurrentAnimInstance = null;
			CurrentAnimationKey = null;
		}

		GameObject Begin(string key, Transform parent)
		{
			GameObject copy = Instantiate(GameClient.Instance.AnimManager.GetAnimation(key).Prefab, parent);
			copy.SetActive(true);
			copy.transform.localPosition = Vector3.zero;
			CurrentAnimationKey = key;
			CurrentAnimInstance = copy.GetComponent<AnimationInstance>();
			CurrentAnimInstance.OnEvent += Forward;
			CurrentAnimInstance.Play();
			return copy;
		}

		void Forward(string eventName, AnimationInstance instance)
		{
			if (OnTriggerEvent != null)
			{
				OnTriggerEvent(eventName, instance);
			}
		}
	}
}
