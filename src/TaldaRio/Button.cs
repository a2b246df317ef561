using UnityEngine;

namespace TaldaRio
{
	/// <summary>Touchable node driven by TouchBegin/TouchEnd; ignores touches while disabled or BlockInput.</summary>
	public class Button : Node
	{
		public delegate void OnTouchedDelegate(Button button);

		public OnTouchedDelegate OnTouched;
		public OnTouchedDelegate OnBeginTouch;

		public bool BlockInput;
		/// <summary>Touches count even while the button is hidden (inactive).</summary>
		public bool ContainsEvenIfNotVisible;
		public Color DisabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public float ShowTime = 0.2f;
		/// <summary>Base sprite name that UpdateSpriteCollection restores.</summary>
		public string SpriteName;
		/// <summary>Method sent up to the scene by name on each touch, as set in the view.</summary>
		public string Message;

		private bool isEnabled = true;

		/// <summary>True between TouchBegin and TouchEnd.</summary>
		public bool Selected { get; private set; }

		public bool IsEnabled
		{
			get { return isEnabled; }
		}

		protected override void OnAwake()
		{
			base.OnAwake();
			tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
			if (string.IsNullOrEmpty(SpriteName) && sprite != null)
			{
				SpriteName = sprite.CurrentSprite.name;
			}
		}

		protected bool AcceptsTouch
		{
			get { return isEnabled && !BlockInput && (ContainsEvenIfNotVisible || gameObject.activeInHierarchy); }
		}

		public virtual void TouchBegin()
		{
			if (!AcceptsTouch)
			{
				return;
			}
			Selected = true;
			if (OnBeginTouch != null)
			{
				OnBeginTouch(this);
			}
		}

		public virtual void TouchEnd()
		{
			bool wasSelected = Selected;
			Selected = false;
			if (wasSelected && AcceptsTouch && OnTouched != null)
			{
				OnTouched(this);
			}
			if (wasSelected && AcceptsTouch && Message != null)
			{
				SendMessageUpwards(Message);
			}
		}

		public virtual void Enable(bool enable)
		{
			isEnabled = enable;
			if (!enable)
			{
				Selected = false;
			}
			SetColor(enable ? Color.white : DisabledColor);
		}

		public void Enable()
		{
			Enable(true);
		}

		public void Disable()
		{
			Enable(false);
		}

		public void SetColor(Color color)
		{
			foreach (tk2dBaseSprite sprite in GetComponentsInChildren<tk2dBaseSprite>(true))
			{
				sprite.color = color;
			}
		}

		/// <summary>Fades in, or fades out and then hides.</summary>
		public void ShowNode(bool show)
		{
			StopAllActions();
			if (show)
			{
				SetActive(true);
				RunAction(new NodeActionFadeIn(ShowTime));
			}
			else if (gameObject.activeSelf)
			{
				RunAction(new NodeActionFadeOut(ShowTime).OnFinish(a => SetActive(false)));
			}
		}

		public void UpdateSprite(string spriteName)
		{
			SpriteName = spriteName;
			UpdateSpriteCollection();
		}

		/// <summary>Shows the base sprite again, looked up in the sprite's current collection.</summary>
		public void UpdateSpriteCollection()
		{
			tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
			if (sprite != null && !string.IsNullOrEmpty(SpriteName))
			{
				sprite.SetSprite(sprite.Collection, SpriteName);
			}
		}
	}
}
