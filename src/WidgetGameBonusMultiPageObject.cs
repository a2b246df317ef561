using UnityEngine;
using System.Collections;
using TaldaRio.Extensions;

/// <summary>
/// Widget that implements a bonus object of a multipage bonus
/// </summary>
public class WidgetGameBonusMultiPageObject : WidgetGameBonusObject
{
	private tk2dSprite spriteKey;

	/// <summary>
	/// Called when [awake].
	/// </summary>
	protected override void OnAwake ()
	{
		base.OnAwake ();

		spriteKey = GetChildSprite("SpriteKey");		
	}

	/// <summary>
	/// Resets the bonus.
	/// </summary>
	public override void ResetBonus()
	{
				
		// The key is put back to the centre because a Special reveal moves it upwards.
		spriteKey.transform.localPosition = new Vector2(0f, 0f);
		spriteKey.SetActive(false);
		base.ResetBonus ();

	}
		

	/// <summary>
	/// Sets the touched.
	/// </summary>
	/// <param name="prize">Prize.</param>
	/// <param name="anim">If set to <c>true</c> the touch produces a sound and animation.</param>
	/// <param name="type">Type.</param>
	public override IEnumerator SetTouched(long prize, bool anim, TaldaRio.SlotBonusPrizeType type, bool isChoices)
	{
		bool win = (type != TaldaRio.SlotBonusPrizeType.Dead);
		Touched = true;
		Disable ();

		if (anim) {
			LocoSlotsShouter.ShoutStatic (win ? (type == TaldaRio.SlotBonusPrizeType.Special ? LocoSlotsShouter.LSSoundKeys.BonusSpecialReveal : LocoSlotsShouter.LSSoundKeys.BonusReveal) : LocoSlotsShouter.LSSoundKeys.BonusBadReveal);
		}

		LocoSlotsGameScene gameScene = TaldaRio.Node.CurrentScene as LocoSlotsGameScene;
		if (type == TaldaRio.SlotBonusPrizeType.Special) {
			spriteKey.SetActive (true);			
			// The key is raised by 60% of its own height, either animated over 0.6 s or placed
			// directly.
			Vector2 destiny = new Vector2 (0f, spriteKey.gameObject.GetSize ().y * 0.6f);
			if (anim) {
				spriteKey.GetComponent<TaldaRio.Node>().RunAction(new TaldaRio.NodeActionMoveBy(0.6f, destiny));
				yield return new WaitForSeconds (0.6f);
			}else{
				spriteKey.transform.localPosition = destiny;
			}
		} else {
			labelValue.SetActive (true);
			labelValue.text = prize.ToStringLocale();
			// Dead values use the room's Special colours, and every other non-key type uses the
			// Normal colours.
			fontColor.SetColorVal(win ? gameScene.RoomStyle.Bonus.Normal.FontColor : gameScene.RoomStyle.Bonus.Special.FontColor);
			secondColor.SetColorVal(win ? gameScene.RoomStyle.Bonus.Normal.ShadowColor : gameScene.RoomStyle.Bonus.Special.ShadowColor);
		}

		// Only animated reveals hide the object after 0.5 s; silent end-of-page reveals stay
		// visible.
		if (anim) {
			yield return new WaitForSeconds (0.5f);
			this.SetActive(false);
		}

		yield return null;
	}


}
