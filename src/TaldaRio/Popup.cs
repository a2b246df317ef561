using TaldaRio.Extensions;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>A popup opened by the scene: on show it wires its close buttons, adds a dim and plays its intro; Close plays the outro and destroys it.</summary>
	public class Popup : Node
	{
		public const string BUTTON_CLOSE = "ButtonClose";

		/// <summary>Sorting order of the popup's own layer; the dim sits one below.</summary>
		public int defaultZ = 100;
		public float OutroAnimationDuration = 0.3f;
		[System.NonSerialized] public int popupZ;
		[System.NonSerialized] public bool isOpening;

		protected GameObject Dim;
		private bool closing;

		/// <summary>One is added to the scene when it has none.</summary>
		protected tk2dCamera Cam
		{
			get
			{
				tk2dCamera cam = tk2dCamera.Instance;
				if (cam) return cam;
				GameObject camObject = new GameObject("tk2dCamera");
				Scene scene = CurrentScene;
				if (scene) camObject.transform.SetParent(scene.transform, false);
				return camObject.AddComponent<tk2dCamera>();
			}
		}

		/// <summary>Called by the scene after init.</summary>
		internal void Show()
		{
			InitButtons();
			gameObject.IncSortingOrderRecursively(popupZ);
			AddDim();
			IntroTween();
		}

		/// <summary>Every ButtonClose that has no handler yet closes the popup.</summary>
		protected virtual void InitButtons()
		{
			foreach (Button button in GetComponentsInChildren<Button>(true))
			{
				if (button.name == BUTTON_CLOSE && button.OnTouched == null)
				{
					button.OnTouched = (_) => Close();
				}
			}
		}

		protected virtual void AddDim()
		{
			Dim = new GameObject("Dim");
			Dim.transform.SetParent(transform, false);
			SpriteRenderer renderer = Dim.AddComponent<SpriteRenderer>();
			renderer.color = new Color(0, 0, 0, 0.6f);
			renderer.sortingOrder = popupZ - 1;
		}

		public virtual void IntroTween()
		{
			isOpening = true;
			NodeAction intro = GetIntoTween();
			if (intro == null)
			{
				IntroTweenFinished();
				return;
			}
			RunAction(intro.OnFinish((a) => IntroTweenFinished()));
		}

		protected virtual NodeAction GetIntoTween()
		{
			transform.localScale = Vector3.one * 0.5f;
			return new NodeActionScaleTo(0.3f, 1f, new Interpolator.BackOut());
		}

		protected virtual NodeAction GetOutroTween()
		{
			return new NodeActionScaleTo(OutroAnimationDuration, 0f);
		}

		protected virtual void IntroTweenFinished()
		{
			isOpening = false;
		}

		public virtual void Close()
		{
			if (closing) return;
			closing = true;
			Scene scene = CurrentScene;
			if (scene) scene.RemovePopup(this);
			RunAction(GetOutroTween().OnFinish((a) => Destroy(gameObject)));
		}

		protected override void OnDie()
		{
			Scene scene = CurrentScene;
			if (scene) scene.RemovePopup(this);
			base.OnDie();
		}
	}
}
