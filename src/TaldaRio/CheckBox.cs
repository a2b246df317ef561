/*
 * A button whose Checked flag flips in TouchEnd before the base class fires OnTouched, so handlers
 * read the new state.
 */
namespace TaldaRio
{
	/// <summary>Toggles on each touch (before OnTouched runs); the child "Check" shows the state.</summary>
	public class CheckBox : Button
	{
		public bool Checked;

		protected override void OnStart()
		{
			base.OnStart();
			ShowCheck();
		}

		public bool IsChecked()
		{
			return Checked;
		}

		public void SetChecked(bool check, bool updateVisual)
		{
			Checked = check;
			ShowCheck();
		}

		public void Check(bool updateVisual)
		{
			SetChecked(true, updateVisual);
		}

		public void Uncheck(bool updateVisual)
		{
			SetChecked(false, updateVisual);
		}

		public override void TouchEnd()
		{
			if (Selected && AcceptsTouch)
			{
				SetChecked(!Checked, true);
			}
			base.TouchEnd();
		}

		void ShowCheck()
		{
			// The Check child is shown exactly when Checked is true, synced on start and on every
			// SetChecked.
			GetChildGameObject("Check").SetActive(Checked);
		}
	}
}
