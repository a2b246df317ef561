using UnityEngine;

using System.Collections;

using TaldaRio.Extensions;

/// <summary>
/// Widget that implements a selectable bonus object
/// </summary>
public class WidgetGameBonusMultiLineSimpleObject : WidgetGameBonusObject
{
	/// <summary>
	/// Gets the identifier.
	/// </summary>
	/// <value>The identifier.</value>
	public byte Id { get; private set; }

	/// <summary>
	/// Gets the type.
	/// </summary>
	/// <value>The type.</value>
	public TaldaRio.SlotBonusPrizeType Type { get; private set; }

	/// <summary>
	/// The back sprite of the object
	/// </summary>
	private tk2dSprite spriteObjectShowedBack;

	/// <summary>
	/// The front sprite of the object
	/// </summary>
	private tk2dSprite spriteObjectShowedFront;

	/// <summary>
	/// The sprite shown for a normal prize
	/// </summary>
	private tk2dSprite spriteObjectShowedNormal;

	/// <summary>
	/// The sprite shown for a special prize
	/// </summary>
	private tk2dSprite spriteObjectShowedSpecial;

	/// <summary>
	/// The sprite shown for a dead prize
	/// </summary>
	private tk2dSprite spriteObjectShowedDead;

	/// <summary>
	/// Should I hide the object on idle state?
	/// </summary>
	private bool hideObject = true;

	/// <summary>
	/// Called when [awake].
	/// </summary>
	protected override void OnAwake ()
	{
		// Child sprites are looked up by name, so the prefab must contain children with exactly
		// these names.
		base.OnAwake ();

		spriteObjectShowedBack = GetChildSprite ("SpriteObjectShowedBack");
		spriteObjectShowedFront = GetChildSprite ("SpriteObjectShowedFront");
		spriteObjectShowedNormal = GetChildSprite ("SpriteObjectShowedNormal");
		spriteObjectShowedSpecial = GetChildSprite ("SpriteObjectShowedSpecial");
		spriteObjectShowedDead = GetChildSprite ("SpriteObjectShowedDead");
	}

	public override void Init(int pos, int idObject)
	{
		base.Init (pos, idObject);

		// Read on every Init rather than in OnAwake, so the hide setting follows the room that is
		// current when the object is initialised.
		hideObject = LocoSlotsGameClient.GetCurrentRoomFlag ("bonus.hide_object", true);
	
		// Set sprite name
		spriteObjectShowedBack.GetComponent<TaldaRio.SpriteLoader>().SpriteName = "bonus" + (idObject + 1) + "_back";
		// Sprite names are one-based: idObject 0 loads "bonus1_back" and "bonus1_front".
		spriteObjectShowedFront.GetComponent<TaldaRio.SpriteLoader>().SpriteName = "bonus" + (idObject + 1) + "_front";
		// With a single configured object kind the normal sprite uses the per-object art
		// ("bonus1", "bonus2", ...); otherwise every object shares the "normal" sprite.
		if (TaldaRio.GameController.GetGlobalInt(locoSlotsGameClient.GetRoomName() + ".bonus.num_objects", 1, "rooms_properties") == 1) {
			spriteObjectShowedNormal.GetComponent<TaldaRio.SpriteLoader>().SpriteName = "bonus" + (idObject + 1);
		}else{
			spriteObjectShowedNormal.GetComponent<TaldaRio.SpriteLoader>().SpriteName = "normal";
		}

		// Renaming the GameObject gives each instance a distinct name such as "SimpleObject3".
		name = "SimpleObject" + idObject;	

	}

	/// <summary>
	/// Resets the bonus.
	/// </summary>
	public override void ResetBonus()
	{
		base.ResetBonus ();
		// With hiding on, the normal sprite starts inactive and fully transparent, leaving only
		// the half-faded back and front visible.
		spriteObjectShowedNormal.SetActive(!this.hideObject);
		spriteObjectShowedSpecial.SetActive(false);
		spriteObjectShowedDead.SetActive(false);
		updateSpriteAlpha (spriteObjectShowedNormal,(!this.hideObject) ? 0.5f : 0f);
		updateSpriteAlpha (spriteObjectShowedBack, (this.hideObject) ? 0.5f : 1f);
		updateSpriteAlpha (spriteObjectShowedFront, (this.hideObject) ? 0.5f : 1f);
	}

	/// <summary>
	/// Activate the specified state.
	/// </summary>
	/// <param name="activate">If set to <c>true</c> activate.</param>
	public void Activate(bool activate)
	{
		// When deactivated with hiding on, the back stays at half alpha but the front vanishes
		// completely; otherwise both are fully opaque.
		updateSpriteAlpha (spriteObjectShowedBack, (!activate && this.hideObject) ? 0.5f : 1f);
		updateSpriteAlpha (spriteObjectShowedFront, (!activate && this.hideObject) ? 0f : 1f);
		if (activate) {
			Enable();
		} else {
			Disable();
		}

		// Revealed sprites and the label are dimmed to half alpha while the object is inactive,
		// whatever the hide setting.
		updateSpriteAlpha (spriteObjectShowedNormal, (!activate) ? 0.5f : 1f);
		updateSpriteAlpha (spriteObjectShowedSpecial, (!activate) ? 0.5f : 1f);
		updateSpriteAlpha (spriteObjectShowedDead, (!activate) ? 0.5f : 1f);
		UpdateLabelAlpha (labelValue, (!activate) ? 0.5f : 1f);
	}



	/// <summary>
	/// Sets the touched.
	/// </summary>
	/// <returns>The touched.</returns>
	/// <param name="id">Identifier.</param>
	/// <param name="prize">Prize.</param>
	/// <param name="type">Type.</param>
	/// <param name="pressed">If set to <c>true</c> pressed.</param>
	public IEnumerator SetTouched(byte id, long prize, TaldaRio.SlotBonusPrizeType type, bool pressed = false)
	{
		this.Id = id;
		this.Type = type;

		// Disabled before the reveal so the same object cannot be picked again while its result is
		// shown.
		Disable ();

		updateSpriteAlpha (spriteObjectShowedFront, this.hideObject ? 0f : 1f);

		switch (type) {
			case TaldaRio.SlotBonusPrizeType.Coins:
				// Sounds play only for a real press; passing pressed = false reveals silently, as
				// for prizes shown at the end.
				if (pressed) {
					LocoSlotsShouter.ShoutStatic (LocoSlotsShouter.LSSoundKeys.BonusGood);
				}
				updateSpriteAlpha (spriteObjectShowedNormal, 1f);
				spriteObjectShowedNormal.SetActive (true);
				UpdateLabelAlpha (labelValue, 1f);
				labelValue.text = prize.ToStringLocale();
				break;
			case TaldaRio.SlotBonusPrizeType.Special:
				updateSpriteAlpha (spriteObjectShowedSpecial, 1f);
				spriteObjectShowedNormal.SetActive (false);
				spriteObjectShowedSpecial.SetActive (true);
				UpdateLabelAlpha (labelValue, 1f);
				labelValue.text = prize.ToStringLocale();
				break;
			case TaldaRio.SlotBonusPrizeType.Dead:
				if (pressed) {
					LocoSlotsShouter.ShoutStatic (LocoSlotsShouter.LSSoundKeys.BonusBad);
				}
				updateSpriteAlpha (spriteObjectShowedDead, 1f);
				spriteObjectShowedNormal.SetActive (false);
				spriteObjectShowedDead.SetActive (true);
				break;
			default:
			break;
		}

		// Dead results keep the label colours from the prefab; every other type takes colours from
		// the room style.
		if(type == TaldaRio.SlotBonusPrizeType.Dead){
			// leaves the original cofigured color
		}else{

			LocoSlotsGameScene gameScene = TaldaRio.Node.CurrentScene as LocoSlotsGameScene;
			// The colours are applied only when the current scene is a LocoSlotsGameScene;
			// otherwise the label keeps its previous colours.
			if (gameScene) {
				fontColor.SetColorVal(((type != TaldaRio.SlotBonusPrizeType.Special) || (type != TaldaRio.SlotBonusPrizeType.Special)) ? gameScene.RoomStyle.Bonus.Normal.FontColor : gameScene.RoomStyle.Bonus.Special.FontColor);
				secondColor.SetColorVal(((type != TaldaRio.SlotBonusPrizeType.Special) || (type != TaldaRio.SlotBonusPrizeType.Special)) ? gameScene.RoomStyle.Bonus.Normal.ShadowColor : gameScene.RoomStyle.Bonus.Special.ShadowColor);
			}
		}

		// Runs within a single frame; the yield only lets callers wait on it as a coroutine.
		yield return null;
	}


	/// <summary>
	/// Updates the sprite alpha.
	/// </summary>
	/// <param name="sprite">Sprite.</param>
	/// <param name="alpha">Alpha.</param>
	private void updateSpriteAlpha(tk2dBaseSprite sprite, float alpha)
	{
		// Only the alpha changes; the sprite's RGB tint is kept.
		sprite.color = TaldaRio.Utils.ColorWithAlpha (sprite.color, alpha);
	}

	/// <summary>
	/// Updates the label alpha.
	/// </summary>
	/// <param name="label">Label.</param>
	/// <param name="alpha">Alpha.</param>
	private void UpdateLabelAlpha(tk2dTextMesh label, float alpha)
	{
		label.color = TaldaRio.Utils.ColorWithAlpha (label.color, alpha);
	}

}
