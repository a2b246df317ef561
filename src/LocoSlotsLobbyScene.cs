/*
 * Shows the slot rooms in a RowContainer grid next to an hourly bonus countdown and a daily bonus
 * popup. OnStart wires the grid callbacks and requests the room list, the hourly bonus info and
 * the daily bonus. Each "room.list" reply is filtered against the config's active_rooms and
 * replaces roomDataList. The grid is built only from the first non-empty list; later lists
 * re-initialize the cells whose room names match. Finishing travel into the scene first waits
 * until a room list has arrived, while OnUpdate counts the bonus wait down once per frame.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using TaldaRio;
using TaldaRio.Extensions;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

public class LocoSlotsLobbyScene : BaseLobbyScene {

	private LocoSlotsGameClient         locoSlotsGameClient;
	private List<LocoSlotsRoom>			roomDataList;
	/// <summary>
	/// Grid whose cells hold WidgetLobbyRoom components, one for each room in the first list.
	/// </summary>
	public  RowContainer				RoomContainer { get; private set; }

	private Button						buttonBuyCoins;
	private Button						buttonCollectBonus;
	private tk2dTextMesh				labelNextBonus;
	/// <summary>
	/// Milliseconds until the hourly bonus can be collected; zero or less means ready.
	/// </summary>
	private long						timeForNextBonus;
	private float						millisCarried;

	#region Life_Cicle
	
	protected override void OnAwake()
	{
		base.OnAwake();
		
		this.locoSlotsGameClient = this.gameClient as LocoSlotsGameClient;
		this.roomDataList = new List<LocoSlotsRoom>() ;
		this.RoomContainer = GetChildWidget<RowContainer>("RowContainer");

		this.buttonBuyCoins = GetChildButton("ButtonBuyCoins");
		this.buttonCollectBonus = GetChildButton("ButtonCollectBonus");
		this.labelNextBonus = GetChildLabel("LabelNextBonus");
	}

	//--------------------------------------
	protected override void OnStart()
	{
		base.OnStart();

		// OnCellInit fills each cell from roomDataList as the grid is built, and OnInitFinished
		// scrolls back to the first cell.
		this.RoomContainer.OnCellInit = this.OnCellInit;
		this.RoomContainer.OnInitFinished = this.OnInitFinished;
		this.RoomContainer.SpawnRate = 0;

		this.locoSlotsGameClient.RequestRoomList();
		buttonCollectBonus.Disable();
		this.locoSlotsGameClient.RequestRoomDailyBonusHourlyInfo();

		this.buttonCollectBonus.OnTouched = (Button b) =>
		{
			this.locoSlotsGameClient.RequestRoomDailyBonusHourlyCollect();
		};
		
		this.buttonBuyCoins.OnTouched = (Button b) => 
		{
			gameClient.RequestCurrencyPacks(CurrencyType.Coins);
		};
		
		// The reply comes as the "lobby.dailybonus" event handled by OnReceivedDailyBonus.
		gameClient.RequestDailyBonus();
	}

	//--------------------------------------
	private void OnCellInit(GameObject cellContent, int col, int row, int pos)
	{
		WidgetLobbyRoom roomWidget = cellContent.GetComponent<WidgetLobbyRoom>();
		
		if( roomWidget)
		{
			// pos indexes roomDataList, which holds because BuildGrid is sized from that list's
			// Count.
			roomWidget.Init(this, roomDataList[pos]); 
		}
	}
	
	//--------------------------------------
	private void OnInitFinished()
	{
		this.RoomContainer.ScrollTo(0);
	}

	//--------------------------------------
	protected override void OnUpdate()
	{
		base.OnUpdate();

		if(timeForNextBonus <= 0)
		{
			this.labelNextBonus.gameObject.SetActive(false);
			buttonCollectBonus.Enable();
		}
		else
		{
			// The fraction below one millisecond is carried to the next frame.
			float frameMillis = Time.deltaTime*1000 + millisCarried;
			timeForNextBonus -= (long)frameMillis;
			millisCarried = frameMillis - (long)frameMillis;
			long timeForNextBonusSeconds = timeForNextBonus/1000;

			if(timeForNextBonus <= 0)
			{
				this.labelNextBonus.gameObject.SetActive(false);
				buttonCollectBonus.Enable();
			}
			else
			{
				// With 59 s left the label ends in "00:00:59".
				long hh = timeForNextBonusSeconds/3600;
				long secondsInHour = timeForNextBonusSeconds%3600;
				long mm = secondsInHour/60;
				long ss = secondsInHour%60;
				
				this.labelNextBonus.text = Locales.GetInstance().Get("LobbyScene.CollectNextBonus") + hh.ToString("D2")+":"+mm.ToString("D2")+":"+ss.ToString("D2");
			}
		}
	}
	#endregion

	//--------------------------------------

	protected override void RegisterServerCommands()
	{
		base.RegisterServerCommands();
		SubscribeToServerExtension("room.list", OnReceivedRoomList);
		SubscribeToServerExtension("room.unlock", OnReceivedRoomUnlock);
		// Unlike the extension replies, the daily bonus arrives as a server event, and its handler
		// gets the whole ServerCommand.
		SubscribeToServerEvent("lobby.dailybonus", OnReceivedDailyBonus);
		SubscribeToServerExtension("room.dailyBonusHourlyInfo", OnReceivedDailyBonusHourlyInfo);
		SubscribeToServerExtension("room.dailyBonusHourlyCollect", OnReceivedDailyBonusHourlyCollect);
	}
	
	/// <summary>
	/// Yields one frame at a time until roomDataList holds at least one room.
	/// </summary>
	protected virtual IEnumerator WaitForRoomList()
	{
		// Loading popup for the first time..
		while(roomDataList == null || roomDataList.Count == 0)
		{
			yield return null;
		}
	}

	protected override List<IEnumerator> GetTravelCompleteTasks()
	{
		List<IEnumerator> returnValue = base.GetTravelCompleteTasks() ;
		
		// Placed at the head of the task list returned by the base class.
		returnValue.Insert(0, WaitForRoomList() );
		
		return returnValue;
	}
	
	//--------------------------------------
	protected override void OnReceivedCurrencyPacks(ServerCommand command)
	{       
		BaseEvent baseEvent =  command.SmartFoxEvent;
		SFSObject sfsOut    =  baseEvent.Params["params"] as SFSObject;
		
		//if "zone" is in the response is for mall plugin
		if(!sfsOut.ContainsKey("zone")){
			ClosePopup<PopupStoreLocoSlots>();
			OpenPopup<PopupStoreLocoSlots>("LocoSlots/Prefabs/Popups", (p) => p.Init(sfsOut));
		}
	}
	
	//--------------------------------------
	private void UpdateRoomvariables(ISFSObject bingoVars) {
		// Bingo stuff not used by slots.
	}
	
	//--------------------------------------
	protected override void OnRoomChangedVariable(RoomVariable var, string varName) {
		base.OnRoomChangedVariable(var, varName);
	}
	
	/// <summary>Travel to scene implementation</summary> 
	/// <param name="sceneName">Name of the scene to travel to</param> 
	/// <param name="loadingMessage">Message to be shown while loading the new scene</param> 
	/// <param name="messageArgs">Parameters to use in the message format</param> 
	public override void FinishTravelToScene(string sceneName, string loadingMessage = null, params object[] messageArgs) {
		Traveler.TravelToScene(Traveler.TravelConfig.Transparent(sceneName).SetMessage(loadingMessage, messageArgs));
	}

	//--------------------------------------
	protected void OnReceivedRoomList(ISFSObject obj)
	{
		Debug.Log("RECIVED ROOMLIST: " + obj.GetDump(true) );
		System.Collections.Hashtable configHash = LocoSlotsGameClient.GetGameDict("config");
		var activeRooms = configHash.GetList<string>("active_rooms").ToLower();
		ISFSArray roomsList = obj.GetSFSArray("rooms");

		// A reply with no rooms array leaves the current list and grid untouched.
		if(roomsList != null)
		{
			// A new list is built instead of clearing the old one, so the list handed to the game
			// client earlier is not changed.
			var newRoomList = new List<LocoSlotsRoom>();
			for(int i =0; i< roomsList.Size(); i++)
			{
				LocoSlotsRoom newRoom = new LocoSlotsRoom(roomsList.GetSFSObject(i) );
				
				if(newRoom.Active && gameClient.Player.UserVariables.Level >= newRoom.Level && newRoom.CanJoin)
				{
					newRoom.IsEnabled = true;
				}
				
				if ((activeRooms.Count == 0) || newRoom.Type == LocoSlotsRoom.RoomType.Fake || 
					(activeRooms.IndexOf(newRoom.RoomName.ToLowerInvariant()) != -1)){
					newRoomList.Add(newRoom);
				}
			}
			UpdateRooms(newRoomList);
		}
	}

	//--------------------------------------
	private void UpdateRooms(List<LocoSlotsRoom> roomList)
	{
		// Measured before the list is replaced, so the grid is built only when the previous list
		// was empty. Later replies reuse the existing cells without changing their count.
		bool first = roomDataList.Count == 0;
		this.roomDataList = roomList;
		this.locoSlotsGameClient.ListRooms = roomList;
		if (first)
		{
			this.RoomContainer.BuildGrid(this.roomDataList.Count, 2, 1f);
		}
		RefreshRooms();
	}

	//--------------------------------------
	private void RefreshRooms()
	{
		// Pairs each cell's widget with rooms, keeps the pairs whose names match, and
		// re-initializes that widget with the new room data; rooms without a matching cell are not
		// shown.
		var crQuery = RoomContainer.Cells.Select((GameObject c)=>c.GetComponent<WidgetLobbyRoom>()).Product(roomDataList).Where((cr)=>cr.First.Room.RoomName == cr.Second.RoomName);
		foreach (var item in crQuery)
		{
			item.First.Init(this, item.Second);
		}
	}

	//------------------------------------------
	private void OnReceivedRoomUnlock(ISFSObject obj)
	{
		Debug.Log("RECEIVED ROOMUNLOCK: " + obj.GetDump(true));
	}

	//------------------------------------------
	private void OnReceivedDailyBonus(ServerCommand command)
	{
		PSLog.D(CommonLogCategories.CoreGameplay, true)(PSLog.Format(CommonLogCategories.CoreGameplay, "DailyBonusReceived"));
		BaseEvent baseEvent =  command.SmartFoxEvent;
		SFSObject sfsOut =  (SFSObject) baseEvent.Params["params"];
		DailyBonus bonus = new DailyBonus(sfsOut);
		
		// The popup opens only when the client has not already shown it, GrantBonus is false and
		// the current time has reached NextCollectedCoins.
		if(!gameClient.dailyBonusShowed && !bonus.GrantBonus 
		   && TimeUtils.CurrentTimeMillis() >= bonus.NextCollectedCoins)
		{
			this.OpenDailyBonusPopup(new DailyBonus(sfsOut));
		}
	}

	//--------------------------------------
	private void OpenDailyBonusPopup(DailyBonus bonus)
	{
		this.OpenPopupGame<PopupLocoDailyBonus> ((p) => {
			p.InitPopup(bonus);
		}
		);
	}

	//--------------------------------------
	private void OnReceivedDailyBonusHourlyInfo(ISFSObject obj)
	{
		UpdateBonusRemainingTime(obj.GetLong("nextTimeCollection"));
	}
	
	//--------------------------------------
	private void OnReceivedDailyBonusHourlyCollect(ISFSObject obj)
	{
		// Opens the currency-added popup for coins, then restarts the countdown from the reply's
		// next collection time.
		gameClient.OpenPopupCurrencyAdded(CurrencyType.Coins, 0); 
		UpdateBonusRemainingTime(obj.GetLong("nextTimeCollection"));
	}
	
	//---------------------------------------
	protected void UpdateBonusRemainingTime(long nextTimeCollection)
	{
		if(nextTimeCollection == 0)
		{
			this.labelNextBonus.gameObject.SetActive(false);
			// A zero collection time means the bonus is available now; with no wait left the next
			// update enables the collect button.
			timeForNextBonus = 0;
		}
		else
		{
			this.labelNextBonus.gameObject.SetActive(true);
			buttonCollectBonus.Disable();
			// Same formula as the older lobby: server collection time minus the client clock
			// adjusted by TimeOffset, in milliseconds.
			this.timeForNextBonus = nextTimeCollection - (TimeUtils.CurrentTimeMillis() - gameClient.TimeOffset);
		}
	}
	
	//--------------------------------------
	private void OnMoveRight()
	{
		RoomContainer.MoveRight(3);
	}
	
	//--------------------------------------
	private void OnMoveLeft()
	{
		RoomContainer.MoveLeft(3);
	}

	//--------------------------------------
	protected override void OpenPopupLevelUp()
	{
		this.OpenPopupGame<PopupLocoLevelUp> ((p) => 
		                                  {
			p.InitPopup(paramsLevelUp);
		}
		);
	}

	// Prevent showing MetroButton on any slots room
    protected override bool HasMenuMetroButton()
	{
		return false;
    }
}
