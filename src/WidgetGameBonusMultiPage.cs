using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Sfs2X.Entities.Data;
using TaldaRio;
using TaldaRio.Extensions;

/// <summary>
/// Widget that implements a multipage bonus
/// </summary>
public class WidgetGameBonusMultiPage : WidgetGameBonus {

	/// <summary>
	/// The widget game bonus item
	/// </summary>
	public GameObject WidgetGameBonusMultiPageObject;

	/// <summary>
	/// The static door prefab
	/// </summary>
	public GameObject WidgetGameBonusMultiPageDoorStatic;

	/// <summary>
	/// The animated door prefab
	/// </summary>
	public GameObject WidgetGameBonusMultiPageDoorAnimated;

	/// <summary>
	/// The widget page intermediate
	/// </summary>
	private tk2dSprite widgetPageIntermediate;

	/// <summary>
	/// The label next page
	/// </summary>
	private tk2dTextMesh labelNextPage;

	/// <summary>
	/// The button page intermediate play
	/// </summary>
	private Button buttonPageIntermediatePlay;

	/// <summary>
	/// The widget door
	/// </summary>
	private WidgetGameBonusMultiPageDoor widgetDoor;

	/// <summary>
    /// List of objects in the intermediate bonus levels.
	/// </summary>
	private List<GameObject> listBonusObjects;

	/// <summary>
	/// List of bonus options.
	/// </summary>
	private List<List<BonusGamePrizeOption>> listBonusOptions;

	/// <summary>
	/// The label choices value
	/// </summary>
	private tk2dTextMesh labelChoicesValue;

	/// <summary>
	/// The remaining choices
	/// </summary>
	private int remainingChoices;

	/// <summary>
	/// The actual page
	/// </summary>
	private int actualPage;

	/// <summary>
	/// Called when is launched, and it should contain all related buttons and references initialization
	/// </summary>
	protected override void OnAwake()
	{
		base.OnAwake ();

		widgetPageIntermediate = GetChildSprite("WidgetPageIntermediate");
		widgetPageIntermediate.SetActive(false);

		labelNextPage = GetChildLabel("LabelNextPage");

		buttonPageIntermediatePlay = GetChildButton("ButtonPageIntermediatePlay");
		
		// The door variant is fixed once at awake from the room flag, so changing the flag later
		// has no effect on this instance.
		if (LocoSlotsGameClient.GetRoomFlag(locoSlotsGameClient.GetRoomName(), "bonus.door_animated", false)) {
			GameObject goDoor = InstantiateObject(WidgetGameBonusMultiPageDoorAnimated, transform);
			widgetDoor = goDoor.GetComponent<WidgetGameBonusMultiPageDoorAnimated> ();
		} else {
			GameObject goDoor = InstantiateObject(WidgetGameBonusMultiPageDoorStatic, transform);
			widgetDoor = goDoor.GetComponent<WidgetGameBonusMultiPageDoor> ();

		}


		// Create items widget
		listBonusOptions = new List<List<BonusGamePrizeOption>> ();
		listBonusObjects = new List<GameObject> ();
		GameObject bonusObjects = GetChildGameObject("BonusObjects");
		// One bonus object is instantiated under each child of "BonusObjects", so the number of
		// children sets how many picks a page can show.
		foreach(Transform itemTransform in bonusObjects.transform)
		{
			GameObject goBonus = InstantiateObject(WidgetGameBonusMultiPageObject, itemTransform);
			goBonus.gameObject.SetSortingOrder(1);
			listBonusObjects.Add(goBonus);
		}

		// Remain coins
		labelChoicesValue = GetChildLabel("LabelChoicesValue");

		// -1 marks that no choice count has been received from the server yet.
		remainingChoices = -1;
		actualPage = 0;
	}
		
	protected override void OnStart ()
	{
		base.OnStart ();
		int numObjects = TaldaRio.GameController.GetGlobalInt(locoSlotsGameClient.GetRoomName() + ".bonus.num_objects", 1, "rooms_properties");
		for (int i = 0; i < listBonusObjects.Count; i++) {
			var j = i;
			// When there are more slots than configured object kinds, each slot gets a random kind
			// in [0, numObjects); otherwise slot i uses kind i.
			if (listBonusObjects.Count > numObjects) {
				j = UnityEngine.Random.Range(0, numObjects);
			}
			listBonusObjects [i].GetComponent<WidgetGameBonusMultiPageObject>().Init(i, j);
		}

		
		// Hide the intermediate page and start playing it
		buttonPageIntermediatePlay.OnTouched = b=>{
			widgetPageIntermediate.SetActive(false);
			ActivateBonus();
		};
	}


	/// <summary>
	/// Inits the bonus
	/// </summary>
	public override void InitBonus(long bet)
	{
		actualPage = 0;
		GetComponent<tk2dSprite>().SetSprite("background_bonus1");	
		widgetDoor.ResetPageDoor ();
		// Options are cleared so that UpdateBonusOptions rebuilds them from the server data of the
		// new bonus.
		listBonusOptions.Clear();

		ResetBonusRoom();

		base.InitBonus(bet);
	}

	/// <summary>
	/// Resets the bonus room.
	/// </summary>
	private void ResetBonusRoom()
	{
		// Reset items
		for (int i = 0; i < listBonusObjects.Count; i++) {
			listBonusObjects [i].GetComponent<WidgetGameBonusMultiPageObject>().ResetBonus();
		}	
	}

	/// <summary>
	/// Activates the bonus
	/// </summary>
	public override void ActivateBonus()
	{
		base.ActivateBonus ();

		for (int i = 0; i < listBonusObjects.Count; i++) {
			// Slots beyond the option count of the current page are hidden; for example 12 slots
			// with 9 options leaves 3 inactive.
			if (i < listBonusOptions [actualPage].Count) {
				listBonusObjects [i].gameObject.SetActive (true);
				listBonusObjects [i].GetComponent<WidgetGameBonusMultiPageObject> ().Activate ();
			} else {
				listBonusObjects [i].gameObject.SetActive (false);
			}
		}

		// Play special SFX if necessary
		if (actualPage == listBonusOptions.Count - 1) {
			LocoSlotsShouter.ShoutExplainBonusStatic (1);
		} else {
			LocoSlotsShouter.ShoutExplainBonusStatic (0);
		}
			
	}




	/// <summary>
	/// Processes the click on a bonus object
	/// </summary>
	/// <param name="lastPrize">Clicked object</param>
	protected override IEnumerator UpdateResultPrize(BonusGamePrize lastPrize, bool anim = true)
	{
		
		// Change page
		if (lastPrize.PrizesLine[0] == actualPage) {

			// Should end and there is prize
			if (bonusStatus.Result != null) {

				// The touched widget is looked up by the server-sent Position in listBonusObjects.
				if (lastPrize.Position <= listBonusObjects.Count) {

					// Reward type
					TaldaRio.SlotBonusPrizeType rewardType = GetBonusPrizeType (lastPrize.Prizes [0]);

					// Reward value
					long reward = GetGameRewardOptionById (lastPrize.Prizes);

					// Update object value
					yield return StartCoroutine (listBonusObjects [lastPrize.Position].GetComponent<WidgetGameBonusMultiPageObject> ().SetTouched (reward, true, rewardType, false));

					// A Special prize is the key, so it changes the door sprite to the found key.
					if (rewardType.Equals (TaldaRio.SlotBonusPrizeType.Special)) {
						widgetDoor.KeyFound ();
					}

					// Update coins

					yield return StartCoroutine (UpdateCoins (bonusStatus.Result.TotalWinCoins, reward, anim));


				}

				// Check if it is the end of a intermediate page
				if (actualPage != bonusStatus.Custom.GetInt ("line")) {
					// The server's "line" moving past actualPage means this page is finished:
					// leftover prizes are revealed before the door opens.
					yield return new WaitForSeconds (0.5f);
					// Show remain rewards
					ShowRemainingRewards ();

					// Wait delay
					yield return new WaitForSeconds (0.3f);			

					// Show next page
					actualPage = bonusStatus.Custom.GetInt ("line");
					yield return StartCoroutine (UpdatePage (true));

				}
			}
			// The rest of the stuff
			// Wait delay
			yield return StartCoroutine(base.UpdateResultPrize(lastPrize, anim));
		}
	}


	/// <summary>
	/// Reconnects
	/// </summary>
	protected override void Reconnect()
	{
		// On reconnect the page is restored without the door animation or the intermediate screen.
		actualPage = bonusStatus.Custom.GetInt ("line");
		StartCoroutine(UpdatePage(false));

		remainingChoices = bonusStatus.Custom.GetInt("choices");
		labelChoicesValue.text = remainingChoices.ToString();
	}

	/// <summary>
	/// Updates the page
	/// </summary>
	private IEnumerator UpdatePage(bool anim = true)
	{		
		if (anim) {
			yield return StartCoroutine (widgetDoor.OpenDoor ());
		}
		// The last page has no further door, so the door is hidden and the end tutorial is shown
		// instead.
		if (actualPage == listBonusOptions.Count - 1) {
			widgetPageIntermediate.SetSprite("tutorial_end");
			widgetDoor.HideDoor ();
		} else {
			widgetPageIntermediate.SetSprite("tutorial_init");
			widgetDoor.UpdateDoorRoom (actualPage + 1);
		}

		if (anim) {
			widgetPageIntermediate.SetActive (true);
		}
		labelNextPage.text = (actualPage + 1).ToString();
		// Background names are one-based: page 0 uses "background_bonus1".
		GetComponent<tk2dSprite>().SetSprite("background_bonus" + (actualPage + 1));

		ResetBonusRoom();

		remainingChoices = bonusStatus.Custom.GetInt ("choices");
		labelChoicesValue.text = remainingChoices.ToString ();
	}



	/// <summary>
	/// Called with each server status: the first call builds the per-page option lists from
	/// "optionsPerLine"; later calls mark the options that were won as selected.
	/// </summary>
	protected override void UpdateBonusOptions()
	{
		if (bonusStatus != null) {
			// Update to remaining choices
			if (actualPage != bonusStatus.Custom.GetInt ("line")) {
				// If it is not this page, no more choices
				remainingChoices = 0;
			} else {
				// Only the page the server is on has choices left; any other page shows zero.
				remainingChoices = bonusStatus.Custom.GetInt ("choices");
			}
			labelChoicesValue.text = remainingChoices.ToString ();

			// Create options in the first time
			if (listBonusOptions == null || listBonusOptions.Count == 0) {
				// Custom data	
				if (bonusStatus.Custom.ContainsKey ("optionsPerLine")) {
					ISFSArray sfsArrayValues = bonusStatus.Custom.GetSFSArray ("optionsPerLine");

					for (int i = 0; i < sfsArrayValues.Size(); i++) {
						ISFSArray sfsArrayItemValues = sfsArrayValues.GetSFSArray (i);
						List<BonusGamePrizeOption> listOptions = new List<BonusGamePrizeOption> ();
						for (int j = 0; j < sfsArrayItemValues.Size(); j++) {
							listOptions.Add (new BonusGamePrizeOption (sfsArrayItemValues.GetSFSObject (j)));
						}
						listBonusOptions.Add (listOptions);
					}

				}
			} else {
				// Update status
				if (bonusStatus.Result != null && bonusStatus.Result.LastPrize != null) {

					// Prizes
					byte[] prizes = bonusStatus.Result.LastPrize.Prizes;

					if (prizes.Length > 0) {
						// Update options list
						for (int i = 0; i < prizes.Length; i++) {
							for (int j = 0; j < listBonusOptions [actualPage].Count; j++) {
								// Each prize id marks only the first matching option, so duplicate
								// ids within a page are matched one at a time.
								if (listBonusOptions [actualPage] [j].Id == prizes [i]) {
									listBonusOptions [actualPage] [j].Selected = true;
									break;
								}
							}
						}
					}

				}
			}

		}


		base.UpdateBonusOptions ();
	}


	/// <summary>
	/// Gets the type of the bonus prize.
	/// </summary>
	/// <returns>The bonus prize type.</returns>
	/// <param name="id">Prize identifier.</param>
	private TaldaRio.SlotBonusPrizeType GetBonusPrizeType(byte id)
	{
		// Returns Empty when there is no last prize or when the id is not among the current page's
		// options.
		if (bonusStatus.Result != null && bonusStatus.Result.LastPrize != null) {
			for (int i = 0; i < listBonusOptions[actualPage].Count; i++) {
				if (listBonusOptions [actualPage] [i].Id == id) {
					return listBonusOptions [actualPage] [i].Type;
				}
			}
		}
		return TaldaRio.SlotBonusPrizeType.Empty;
	}

	/// <summary>
	/// Gets the prize value by identifier.
	/// </summary>
	/// <returns>The last prize value id.</returns>
	private long GetGameRewardOptionById (byte[] ids)
	{	
		long reward = 0;
		TaldaRio.SlotBonusPrizeType type = TaldaRio.SlotBonusPrizeType.Empty;

		// Rewards of all matched ids are summed, but the type comes from the last match, and that
		// type decides how the sum is scaled.
		if (bonusStatus.Result != null && bonusStatus.Result.LastPrize != null && ids.Length > 0) {
			for (int j = 0; j < ids.Length; j++) {
				for (int i = 0; i < listBonusOptions [actualPage].Count; i++) {
					if (listBonusOptions [actualPage] [i].Id == ids[j]) {
						type = listBonusOptions [actualPage] [i].Type;
						reward += listBonusOptions [actualPage] [i].Reward;
						break;
					}
				}
			}
		}

		return GetRewardValue (reward, type);
	}


	/// <summary>
	/// Gets the reward value.
	/// </summary>
	/// <returns>The reward value.</returns>
	/// <param name="reward">Reward.</param>
	/// <param name="type">Type.</param>
	private long GetRewardValue(long reward, TaldaRio.SlotBonusPrizeType type)
	{
		long value = 0L;
		switch (type) {
		case TaldaRio.SlotBonusPrizeType.Coins:
			// Value in coins = Reward * prize multiplier * bet * multiplier
			value = reward * bonusStatus.Result.WinMultiplier * bet * multiplier;
			break;
		case TaldaRio.SlotBonusPrizeType.Dead:
		case TaldaRio.SlotBonusPrizeType.Empty:
			value = 0;
			break;
		case TaldaRio.SlotBonusPrizeType.Special:
		case TaldaRio.SlotBonusPrizeType.Multiplicator:
		default:
			value = reward;
			break;
		
		}
		return value;

	}


	/// <summary>
	/// Shows the remaining rewards.
	/// </summary>
	protected override void ShowRemainingRewards()
	{
			// Reveal untouched items
			for (int i =0; i < listBonusObjects.Count; i++)
			{
				WidgetGameBonusMultiPageObject button = listBonusObjects [i].GetComponent<WidgetGameBonusMultiPageObject> ();
				// Each untouched object gets the next unselected option in list order, and that
				// option is marked selected so it is not revealed twice.
				if (!button.Touched)
				{				
					for (int e = 0; e < listBonusOptions[actualPage].Count; e++)
					{
						BonusGamePrizeOption option = listBonusOptions [actualPage] [e];
						if (!option.Selected){
					
							TaldaRio.SlotBonusPrizeType rewardType = option.Type;
							int reward = option.Reward;
							// Revealed without animation or sound, and the coroutines are not
							// awaited, so all objects reveal in the same frame.
							StartCoroutine(button.SetTouched(GetRewardValue(reward, rewardType), false, rewardType, false));
					
							option.Selected = true;
							break;
					
						}				
					}
				}	
			}


		base.ShowRemainingRewards ();
	}

	/// <summary>
	/// Plays an apropiate SFX when a bonus is finishing.
	/// </summary>
	protected override void PlayEndBonusSFX ()
	{

		// Play special SFX if necessary
		if (actualPage == listBonusOptions.Count - 1) {
			LocoSlotsShouter.ShoutExplainBonusStatic (3);
		} else {
			LocoSlotsShouter.ShoutExplainBonusStatic (2);
		}
	}



}
