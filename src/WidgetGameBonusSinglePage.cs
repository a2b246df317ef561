/*
 * Runs a single-screen pick bonus. On awake it chooses a layout prefab by room name, puts one pick
 * object under each layout child up to the room's element count, and finds three life sprites and
 * a choices counter. InitBonus resets objects and indicators before the base setup.
 * UpdateBonusOptions reads lives, choices and the option list from the status's custom data once,
 * then marks options named by the last prize as selected. UpdateResultPrize reveals the picked
 * object and updates coins, lives and choices, and ShowRemainingRewards assigns unselected options
 * to untouched objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TaldaRio;
using Sfs2X.Entities.Data;

public class WidgetGameBonusSinglePage : WidgetGameBonus
{
	public GameObject WidgetGameBonusSinglePageObjectsRoom2;
	public GameObject WidgetGameBonusSinglePageObjectsRoom5;
	public GameObject WidgetGameBonusSinglePageObjectsRoom6;
	public GameObject WidgetGameBonusSinglePageObjectsRoom8;
	public GameObject WidgetGameBonusSinglePageObject;

	private List<BonusGamePrizeOption> listBonusOptions;

	private List<GameObject> listBonusObjects;

	private bool bonusLoaded;

	private List<tk2dSprite> listLives;
	private int remainingLives;

	private GameObject choices;

	private tk2dTextMesh labelChoicesValue;

	private int remainingChoices;

	#region  Life Cycle

	protected override void OnAwake()
	{
		base.OnAwake();

		listBonusOptions = new List<BonusGamePrizeOption>();

		// Pick count comes from rooms_properties key "<room>.bonus.num_elements", defaulting to 1.
		int numObjects = GameController.GetGlobalInt(locoSlotsGameClient.GetRoomName() + ".bonus.num_elements", 1, "rooms_properties");

		listBonusObjects = new List<GameObject>();
		GameObject prefab;
		switch (locoSlotsGameClient.GetRoomName())
		{
			case "room2":
				prefab = InstantiateObject(WidgetGameBonusSinglePageObjectsRoom2, transform);
				break;
			case "room5":
				prefab = InstantiateObject(WidgetGameBonusSinglePageObjectsRoom5, transform);
				break;
			case "room6":
				prefab = InstantiateObject(WidgetGameBonusSinglePageObjectsRoom6, transform);
				break;
			case "room8":
				prefab = InstantiateObject(WidgetGameBonusSinglePageObjectsRoom8, transform);
				break;
			// Any room name not listed falls back to the room5 layout.
			default:
				prefab = InstantiateObject(WidgetGameBonusSinglePageObjectsRoom5, transform);
				break;
		}

		int count = 0;
		foreach (Transform obj in prefab.transform)
		{
			GameObject newObjBonus = InstantiateObject(WidgetGameBonusSinglePageObject, obj);
			listBonusObjects.Add(newObjBonus);
			count++;
			// Caps picks at numObjects. A 12-slot layout with num_elements 9 gets 9 picks, and a
			// layout with fewer slots gets one per slot.
			if (count >= numObjects)
			{
				break;
			}
		}

		listLives = new List<tk2dSprite>();
		for (int i = 0; i < 3; i++)
		{
			listLives.Add(GetChildSprite("SpriteLive" + (i + 1)));
			listLives[i].SetActive(false);
		}

		choices = GetChildGameObject("Choices");
		labelChoicesValue = GetChildLabel("LabelChoicesValue");
		choices.SetActive(false);

		// -1 means the lives or choices mode is off. UpdateBonusOptions later loads the real
		// values.
		remainingLives = -1;
		remainingChoices = -1;

		bonusLoaded = false;
	}

	protected override void OnStart()
	{
		base.OnStart();

		int maxObjects = GameController.GetGlobalInt(locoSlotsGameClient.GetRoomName() + ".bonus.num_objects", 1, "rooms_properties");

		for (int i = 0; i < listBonusObjects.Count; i++)
		{
			int num = i;
			// With more picks than sprite variants, each pick draws a random variant; Random.Range
			// excludes the int upper bound, so 9 picks and 3 variants give ids 0..2. Otherwise
			// pick i uses variant i.
			if (listBonusObjects.Count > maxObjects)
			{
				num = Random.Range(0, maxObjects);
			}

			listBonusObjects[i].GetComponent<WidgetGameBonusSinglePageObject>().Init(i, num);
		}
	}

	#endregion

	//-----------------------------------------------------------------------------

	#region Public methods

	public override void InitBonus(long bet)
	{
		listBonusOptions.Clear();
		for (int i = 0; i < listBonusObjects.Count; i++)
		{
			listBonusObjects[i].GetComponent<WidgetGameBonusSinglePageObject>().ResetBonus();
		}

		for (int i = 0; i < listLives.Count; i++)
		{
			// Lives start half transparent, and UpdateResultPrize turns one to full alpha per life
			// lost.
			listLives[i].color = listLives[i].color.ColorWithAlpha(0.5f);
			listLives[i].SetActive(false);
		}

		choices.SetActive(false);

		// Clearing this makes the next UpdateBonusOptions reread lives and choices for the new
		// bonus.
		bonusLoaded = false;

		base.InitBonus(bet);
	}

	public override void ActivateBonus()
	{
		base.ActivateBonus();

		for (int i = 0; i < listBonusObjects.Count; i++)
		{
			listBonusObjects[i].GetComponent<WidgetGameBonusSinglePageObject>().Activate();
		}

		LocoSlotsShouter.ShoutExplainBonusStatic(0);
	}

	protected override IEnumerator UpdateResultPrize(BonusGamePrize lastPrize, bool anim = true)
	{
		if (bonusStatus.Result != null )
		{
			if (lastPrize.Position <= listBonusObjects.Count)
			{
				// Decrements locally so the label changes before the reveal. When lives are off,
				// the server's count overwrites it afterwards.
				if (remainingChoices > -1)
				{
					remainingChoices--;
					labelChoicesValue.text = remainingChoices.ToString();
				}

				// Type comes from the first prize id only, while GetGameRewardOptionById sums the
				// reward over all ids.
				SlotBonusPrizeType rewardType = GetBonusPrizeType( lastPrize.Prizes[ 0 ] );

				long reward = GetGameRewardOptionById( lastPrize.Prizes );

				yield return StartCoroutine( listBonusObjects[ lastPrize.Position ].GetComponent<WidgetGameBonusSinglePageObject>().SetTouched( reward, true, rewardType, choices.activeSelf ) );

				yield return StartCoroutine( UpdateCoins( bonusStatus.Result.TotalWinCoins, reward, anim ) );
			}
		}

		if (remainingLives > -1)
		{
			int lives = bonusStatus.Custom.GetInt("lives");
			if (lives < remainingLives)
			{
				// Lights sprites from the top down. Going from 3 lives to 1 lights SpriteLive3,
				// then SpriteLive2.
				while (lives < remainingLives)
				{
					listLives[remainingLives - 1].color = listLives[remainingLives - 1].color.ColorWithAlpha(1);
					remainingLives--;
				}
			}
		}
		else if (remainingChoices > -1)
		{
			remainingChoices = bonusStatus.Custom.GetInt("choices");
					labelChoicesValue.text = remainingChoices.ToString();
		}

		yield return StartCoroutine(base.UpdateResultPrize(lastPrize, anim));
	}

	#endregion

	//-----------------------------------------------------------------------------

	#region protected methods

	protected override void UpdateBonusOptions()
	{
		if (bonusStatus != null)
		{
			// Lives and choices are read only once per bonus.
			if (bonusLoaded == false)
			{
				remainingLives = bonusStatus.Custom.GetInt("lives");
				if (remainingLives > -1)
				{
					// The server's lives count decides how many of the life sprites are shown.
					for (int i = 0; i < remainingLives; i++)
					{
						listLives[i].SetActive(true);
					}
				}

				remainingChoices = bonusStatus.Custom.GetInt("choices");
				if (remainingChoices > -1)
				{
					labelChoicesValue.text = remainingChoices.ToString();
					choices.SetActive(true);
				}

				bonusLoaded = true;
			}

			// The option list loads once from custom "options". Later status updates only set
			// Selected flags, so these accumulate over the bonus.
			if (listBonusOptions == null || listBonusOptions.Count == 0)
			{
				if (bonusStatus.Custom.ContainsKey("options"))
				{
					ISFSArray sfsOptions = bonusStatus.Custom.GetSFSArray("options");
					for (int i = 0; i < sfsOptions.Size(); i++)
					{
						listBonusOptions.Add(new BonusGamePrizeOption(sfsOptions.GetSFSObject(i)));
					}
				}
			}
			else
			{
				if (bonusStatus.Result != null && bonusStatus.Result.LastPrize != null)
				{
					byte[] arrayPrizes = bonusStatus.Result.LastPrize.Prizes;
					if (arrayPrizes.Length > 0)
					{
						for (int i = 0; i < arrayPrizes.Length; i++)
						{
							for (int j = 0; j < listBonusOptions.Count; j++)
							{
								// Each prize id marks only the first option carrying that id.
								if (listBonusOptions[j].Id == arrayPrizes[i])
								{
									listBonusOptions[j].Selected = true;
									break;
								}
							}
						}
					}
				}
			}
		}

		base.UpdateBonusOptions();
	}

	SlotBonusPrizeType GetBonusPrizeType( byte id )
	{
		if (bonusStatus.Result != null && bonusStatus.Result.LastPrize != null)
		{
			for (int j = 0; j < listBonusOptions.Count; j++)
			{
				if (listBonusOptions[j].Id == id)
				{
					return listBonusOptions[j].Type;
				}
			}
		}

		return SlotBonusPrizeType.Empty;
	}

	long GetGameRewardOptionById(byte[] ids)
	{
		long reward = 0;
		SlotBonusPrizeType type = SlotBonusPrizeType.Empty;

		// type ends as the last matched option's type, so the summed reward is valued by that
		// type.
		if (bonusStatus.Result != null && bonusStatus.Result.LastPrize != null && ids.Length > 0)
		{
			for (int j = 0; j < ids.Length; j++)
			{
				for (int i = 0; i < listBonusOptions.Count; i++)
				{
					if (listBonusOptions[i].Id == ids[j])
					{
						type = listBonusOptions[i].Type;
						reward += listBonusOptions[i].Reward;
						break;
					}
				}
			}
		}

		return GetRewardValue(reward, type);
	}
	
	long GetRewardValue(long reward, SlotBonusPrizeType type)
	{
		long value = 0;

		switch (type)
		{
			case SlotBonusPrizeType.Coins:
				// Coins scale by win multiplier, bet and multiplier. For example, reward 5,
				// WinMultiplier 2, bet 100 and multiplier 1 gives 1000.
				value = reward * bonusStatus.Result.WinMultiplier * bet * multiplier;
				break;
			case SlotBonusPrizeType.Dead:
			case SlotBonusPrizeType.Empty:
				value = 0;
				break;
			case SlotBonusPrizeType.Multiplicator:
			case SlotBonusPrizeType.Special:
			default:
				// Multiplicator, Special and any other type return the raw option value unchanged.
				value = reward;
				break;
		}

		return value;
	}

	protected override void ShowRemainingRewards()
	{
		for (int i = 0; i < listBonusObjects.Count; i++)
		{
			WidgetGameBonusSinglePageObject bonusObject = listBonusObjects[i].GetComponent<WidgetGameBonusSinglePageObject>();
			// Each untouched object takes the next unselected option in list order and is revealed
			// without animation. The option is then marked so no later object reuses it.
			if (bonusObject.Touched == false)
			{
				for (int j = 0; j < listBonusOptions.Count; j++)
				{
					BonusGamePrizeOption option = listBonusOptions[j];
					if (option.Selected == false)
					{
						SlotBonusPrizeType type = listBonusOptions[j].Type;
						int reward = option.Reward;

						StartCoroutine(bonusObject.SetTouched(GetRewardValue(reward, type), false, type, choices.activeSelf));

						option.Selected = true;

						break;
					}
				}
			}
		}

		base.ShowRemainingRewards();
	}

	#endregion
}
