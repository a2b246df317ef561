/*
 * Concrete pick object for the single-page bonus. SetTouched reveals a prize either by playing the
 * object's open animation and waiting on its events, or by showing a win or lose sprite,
 * optionally slid into place. It then writes the prize label and colours. OnTriggerEvent,
 * subscribed in OnAwake and removed in OnDie, chains the win or lose child animation after the
 * open event and clears waitingForAnimation, which the coroutine polls. In choices mode no reveal
 * animation plays; the base sprite switches to a picks or money image instead.
 */
using UnityEngine;
using System.Collections;
using TaldaRio;
using TaldaRio.Extensions;

public class WidgetGameBonusSinglePageObject : WidgetGameBonusObject
{
	private tk2dSprite spriteWin;
	private AnimationPlayer animPlayer;

	public const string BONUS_ANIM = "BonusAnim";
	public const string BONUS_WIN_ANIM = "BonusAnimWin";
	public const string BONUS_LOSE_ANIM = "BonusAnimLose";
	public const string OPEN_ANIM_EVENT = "OpenFinished";

	public bool waitingForAnimation = false;

	private bool win;
	private int initialOrder;

	#region Life Cycle

	protected override void OnAwake()
	{
		base.OnAwake();

		spriteWin = GetChildSprite("SpriteWin");
		spriteWin.transform.localPosition = new Vector2(0, 0);
		spriteWin.SetActive(false);

		win = false;

		animPlayer = GetComponent<AnimationPlayer>();
		if (animPlayer)
		{
			animPlayer.OnTriggerEvent += OnTriggerEvent;
		}
	}

	protected override void OnDie()
	{
		base.OnDie();
		if (animPlayer)
		{
			animPlayer.OnTriggerEvent -= OnTriggerEvent;
		}
	}

	public override void Init(int pos, int idObject)
	{
		base.Init(pos, idObject);

		LocoSlotsGameScene currScene = Node.CurrentScene as LocoSlotsGameScene;

		// Requires the current scene to be a LocoSlotsGameScene. The win sprite is drawn one above
		// this object when the room config asks for on-top, or else at its own order.
		initialOrder = currScene.RoomConfig.Bonus.ShowSpriteWinOnTop ? gameObject.GetSortingOrder() + 1 : spriteWin.GetSortingOrder();
	}

	public override void ResetBonus()
	{
		if (spriteWin != null)
		{
			spriteWin.transform.localPosition = new Vector2(0, 0);
			spriteWin.SetActive(false);
		}

		win = false;

		if (animPlayer != null)
		{
			// Stops any reveal animation still running before the base reset shows the blank pick
			// again.
			animPlayer.StopAnimation(false);
		}
		UpdateBaseSprite();
		base.ResetBonus();
	}

	#endregion

	//-----------------------------------------------------------------------------

	#region Public Methods

	private void OnTriggerEvent(string eventName, AnimationInstance animInstance)
	{
		if (eventName.EqualsIgnoreCase(OPEN_ANIM_EVENT))
		{
			// The open event hands off to the outcome animation, using the win flag that
			// SetTouched set before starting the open animation.
			waitingForAnimation = false;
			if (animPlayer)
			{
				animPlayer.PlayChildAnimation(win ? BONUS_WIN_ANIM : BONUS_LOSE_ANIM);
			}
		}
		else if (eventName.EqualsIgnoreCase(AnimationConstants.MANAGER_NOTIFIES_ANIM_END_2D))
		{
			waitingForAnimation = false;
		}
	}

	public override IEnumerator SetTouched(long prize, bool anim, SlotBonusPrizeType type, bool isChoices)
	{
		// Only Dead counts as a loss, so Empty still shows the win sprite and plays the win sound.
		win = (type != SlotBonusPrizeType.Dead);
		Touched = true;

		Disable();

		bool hasAnimation = false;

		if (isChoices == false)
		{
			// True only when animating was requested, a player exists and PlayAnimation reports
			// that it started.
			hasAnimation = anim && animPlayer && animPlayer.PlayAnimation(BONUS_ANIM);
			if (hasAnimation == false)
			{
				if (anim)
				{
					LocoSlotsShouter.ShoutStatic(win? (type != SlotBonusPrizeType.Special ? LocoSlotsShouter.LSSoundKeys.BonusWin : LocoSlotsShouter.LSSoundKeys.BonusChanceWin) : LocoSlotsShouter.LSSoundKeys.BonusLose);
				}

				spriteWin.SetSprite(win ? "win_anim" : "lose_anim");
				spriteWin.SetActive(true);
				spriteWin.gameObject.SetSortingOrder(initialOrder);

				// If the manager has the open animation, the sprite sits 40% of its height below
				// centre. Otherwise it rises 60% of its height, slid over 0.6 s or placed
				// directly.
				if(gameClient.AnimManager.HasAnimation(BONUS_ANIM))
				{
					spriteWin.transform.localPosition = new Vector2(0, -spriteWin.gameObject.GetSize().y * 0.4f);
				}
				else
				{
					Vector2 destiny = new Vector2(0, spriteWin.gameObject.GetSize().y * 0.6f);
					if (anim)
					{
						spriteWin.GetComponent<Node>().RunAction(new NodeActionMoveBy(0.6f, destiny), null);

						yield return new WaitForSeconds(0.6f);
					}
					else
					{
						spriteWin.transform.localPosition = destiny;
					}
				}
			}
			else {
				// Set before any yield, so the wait loop at the end runs until a trigger event
				// clears it.
				waitingForAnimation = true;
				tk2dSprite sprite = animPlayer.CurrentAnimInstance.GetComponent<tk2dSprite>();
				if (sprite != null)
				{
					sprite.scale = new Vector3(2f, 2f, 1f);
				}
			}
		}
		else
		{
			if (type == SlotBonusPrizeType.Special)
			{
				UpdateSprite("win_picks");
			}
			else if (type == SlotBonusPrizeType.Coins)
			{
				UpdateSprite("win_money");
			}
		}

		if (type != SlotBonusPrizeType.Dead)
		{
			labelValue.SetActive(true);

			labelValue.text = prize.ToStringLocale();

			if (isChoices && type == SlotBonusPrizeType.Special)
			{
				// In choices mode a Special prize of 3 reads "+3 picks".
				labelValue.text = "+" + labelValue.text + " picks";
			}

			var currScene = Node.CurrentScene as LocoSlotsGameScene;
			if (currScene  )
			{
				fontColor.SetColorVal(isChoices && type == SlotBonusPrizeType.Special ? currScene.RoomStyle.Bonus.Special.FontColor : currScene.RoomStyle.Bonus.Normal.FontColor);
				secondColor.SetColorVal(isChoices && type == SlotBonusPrizeType.Special ? currScene.RoomStyle.Bonus.Special.ShadowColor : currScene.RoomStyle.Bonus.Normal.ShadowColor);
			}
		}

		if (hasAnimation)
		{
			while (waitingForAnimation)
			{
				yield return null;
			}
		}
		else if (anim)
		{
			// Animated reveals without a player animation hold for half a second, then hide the
			// whole object.
			yield return new WaitForSeconds(0.5f);
			SetActive(false);
		}

		yield return null;
	}

	#endregion
}
