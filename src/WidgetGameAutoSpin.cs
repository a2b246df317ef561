/*
 * Drives an auto-spin control. One main button does two jobs: while spins remain it cancels them,
 * and otherwise it slides a panel of five preset counts open or closed. Picking a preset while
 * idle sets RemainingSpins and invokes LaunchAutoSpins once. The owner then calls SpinLaunched
 * once per spin to count down. UpdateAutoSpinsValue keeps the spin/stop sprites and the count
 * label matched to RemainingSpins.
 */
using UnityEngine;

using TaldaRio;

public class WidgetGameAutoSpin : Node
{
	private Button buttonAutoSpin;
	private tk2dSprite spriteSpinText;
	private tk2dSprite spriteStopText;
	private tk2dTextMesh labelAutoSpinValue;

	private tk2dBaseSprite autoSpinValuesBg;
	/// <summary>
	/// Holds the panel's target side, not its live position; it flips as soon as a move starts.
	/// </summary>
	private bool autoSpinMacroIsUp;
	public float AutoSpinMacroTopY;
	public float AutoSpinMacroBottomY = -250;

	public delegate void OnUpdateSpinsDelegate(WidgetGameAutoSpin autoSpin);
	public OnUpdateSpinsDelegate LaunchAutoSpins;
	public int RemainingSpins;

	protected override void OnAwake()
	{
		base.OnAwake();

		buttonAutoSpin = GetChildButton("ButtonAutoSpin");
		buttonAutoSpin.OnTouched = (btn) => { OnAutoSpinPressed(); };

		for (int i = 0; i < 5; i++)
		{
			// The lambda captures this per-iteration copy, so each button reports its own index
			// 0..4. Capturing the shared for-loop variable would make every button report 5.
			int ii = i;
			Button autoSpinSelection = GetChildButton("LabelValue" + (i + 1));
			autoSpinSelection.OnTouched = (btn) =>	{OnSelectionPressed(ii);};
		}

		spriteSpinText = GetChildSprite("SpriteSpinText");
		spriteStopText = GetChildSprite("SpriteStopText");
		labelAutoSpinValue = GetChildLabel("LabelAutoSpinValue");

		spriteStopText.gameObject.SetActive(false);

		autoSpinValuesBg = GetChildBaseSprite("AutoSpinValuesBg");
		autoSpinMacroIsUp = false;
	}

	private void OnAutoSpinPressed()
	{
		// While a run is active the button acts as Stop, and zeroing the count swaps the stop text
		// back to the spin text.
		if (RemainingSpins > 0)
		{
			RemainingSpins = 0;
			UpdateAutoSpinsValue();
		}
		else
		{
			ToggleAutoSpinMacro();
		}
	}

	private void ToggleAutoSpinMacro()
	{
		// Stopping any running move first lets a toggle made mid-slide reverse from wherever the
		// panel currently is.
		autoSpinValuesBg.GetComponent<Node>().StopAllActions();
		NodeActionMoveTo move = new NodeActionMoveTo(0.3f, new Vector2(0, autoSpinMacroIsUp ? AutoSpinMacroBottomY : AutoSpinMacroTopY));
		autoSpinValuesBg.GetComponent<Node>().RunAction(move);

		autoSpinMacroIsUp = !autoSpinMacroIsUp;
	}

	private void OnSelectionPressed(int i)
	{
		// Read before the switch, so only a pick made while idle launches a run. For example,
		// picking index 1 with 50 spins left just sets 200 without a second launch.
		bool newValue = (RemainingSpins == 0);

		switch (i)
		{
			case 0:
				RemainingSpins = 500;
				break;
			case 1:
				RemainingSpins = 200;
				break;
			case 2:
				RemainingSpins = 100;
				break;
			case 3:
				RemainingSpins = 50;
				break;
			case 4:
				RemainingSpins = 25;
				break;
			default:
				RemainingSpins = 0;
				break;
		}

		if (autoSpinMacroIsUp)
		{
			ToggleAutoSpinMacro();
		}

		UpdateAutoSpinsValue();

		if (newValue && RemainingSpins > 0)
		{
			if (LaunchAutoSpins != null)
			{
				LaunchAutoSpins(this);
			}
		}
	}

	private void UpdateAutoSpinsValue()
	{
		if (RemainingSpins > 0)
		{
			spriteStopText.gameObject.SetActive(true);
			spriteSpinText.gameObject.SetActive(false);

			labelAutoSpinValue.text = RemainingSpins.ToString();
		}
		else
		{
			spriteStopText.gameObject.SetActive(false);
			spriteSpinText.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// At 1 the count drops to 0 and the display returns to the spin text. At 0 it stays at 0.
	/// </summary>
	public void SpinLaunched()
	{
		if (RemainingSpins > 0)
		{
			RemainingSpins--;
		}
		UpdateAutoSpinsValue();
	}

	public void Enable()
	{
		buttonAutoSpin.Enable();
	}

	public void Disable()
	{
		// Closes the panel first so it is not left open while the button is disabled.
		if (autoSpinMacroIsUp)
		{
			ToggleAutoSpinMacro();
		}

		buttonAutoSpin.Disable();
	}
}
