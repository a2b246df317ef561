/*
 * Shows the slot rooms along a spline path and lets the player page through them three at a time,
 * next to an hourly bonus countdown. On start the scene asks the server for the room list and the
 * bonus info. The "room.list" reply filters the rooms against the config's active_rooms and runs
 * InitRooms, which builds one widget per room, restores the last top index from PlayerPrefs,
 * preloads images and animates the widgets into place. The arrow buttons go through MoveRooms,
 * SetNewTop and UpdateRooms, and IsAnimating blocks new moves until every moving widget reports
 * finished. OnUpdate counts the bonus wait down once per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TaldaRio;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using TaldaRio.Extensions;

public class LocoSlotsLobbyOldScene : BaseLobbyScene
{
	/// <summary>
	/// A room's spline position is FIRST_CURVE_ID minus its distance from the top index, so the top
	/// room sits at position 4. With top 2, room 5 gets position 4-(5-2)=1.
	/// </summary>
	public const int FIRST_CURVE_ID = 4;
	/// <summary>
	/// How far one arrow press shifts the top index.
	/// </summary>
	public const int ITEMS_TO_MOVE = 3;
	public const int MIN_ITEMS = 3;
	public const int SCROLL_PX_PER_SECOND_THRESHOLD = 800;

	/// <summary>
	/// Prefab that CreateRooms instantiates under ListRooms, once for each room.
	/// </summary>
	public GameObject WidgetLobbyOldRoom;
	
	private	LocoSlotsGameClient         locoSlotsGameClient;
	private List<LocoSlotsRoom>			roomDataList;
	private List<WidgetLobbyOldRoom>	roomWidgetList;
	private BSpline                     spline;
	/// <summary>
	/// InitRooms halves this while it starts the first moves and restores it before waiting for
	/// them to finish.
	/// </summary>
	public  float						AnimationDuration = 0.4f;				//seconds
	/// <summary>
	/// Added to CurrentAccumDelay for each room that an animation pass walks over.
	/// </summary>
	public  float						AccumDelay = 0.05f;						//seconds
	private GameObject					listRooms;
	private Button						buttonLeft;
	private Button						buttonRight;

	private Button				buttonBuyCoins;
	private Button				buttonCollectBonus;
	private tk2dTextMesh		labelNextBonus;
	/// <summary>
	/// Milliseconds left until the hourly bonus can be collected; zero or less means it is ready
	/// now.
	/// </summary>
	private long				timeForNextBonus;
	/// <summary>
	/// Sub-millisecond remainder of the frame time, carried from one OnUpdate to the next.
	/// </summary>
	private float				millisCarried;

	/// <summary>
	/// Reset to 0 at the start of each animation pass and grows by AccumDelay as rooms are visited.
	/// </summary>
	public float CurrentAccumDelay { get; private set; }
	/// <summary>
	/// Index of the room placed at FIRST_CURVE_ID; kept in 0..Count-3 and saved under
	/// "game.slots.lobby.lastroom".
	/// </summary>
	public int CurrentTopRoomIdx { get; private set; }
	/// <summary>
	/// Previous top index; UpdateRooms compares it with the current one to choose the order in
	/// which it visits the rooms.
	/// </summary>
	public int OldTopRoomIdx { get; private set; }
	/// <summary>
	/// Set while InitRooms or UpdateRooms runs; MoveRooms, CanMoveLeft and CanMoveRight all refuse
	/// to act while it is true.
	/// </summary>
	public bool IsAnimating { get; private set; }

	#region Life_Cicle
	
	protected override void OnAwake()
	{
		base.OnAwake();

		this.locoSlotsGameClient = this.gameClient as LocoSlotsGameClient;
		this.roomDataList = new List<LocoSlotsRoom>() ;
		this.roomWidgetList = new List<WidgetLobbyOldRoom>();
		this.spline = GetChildWidget<BSpline>("SplineRoomPath");
		this.listRooms = GetChildGameObject("ListRooms");
		this.buttonLeft = GetChildButton("ButtonLeft");
		this.buttonLeft.BlockInput = false;
		this.buttonLeft.SetActive(false);
		this.buttonRight = GetChildButton("ButtonRight");
		this.buttonRight.BlockInput = false;
		this.buttonRight.SetActive(false);
		this.buttonBuyCoins = GetChildButton("ButtonBuyCoins");
		this.buttonCollectBonus = GetChildButton("ButtonCollectBonus");
		this.labelNextBonus = GetChildLabel("LabelNextBonus");

		// The loading message stays up until InitRooms has finished preloading the room images.
		LocoSlotsGameClient.ShowLoadingMessage();
	}

	//--------------------------------------
	protected override void OnStart()
	{
		base.OnStart();

		// The answers arrive through the handlers registered in RegisterServerCommands.
		this.locoSlotsGameClient.RequestRoomList();
		buttonCollectBonus.Disable();
		this.locoSlotsGameClient.RequestRoomDailyBonusHourlyInfo();

		this.buttonLeft.OnTouched = (Button b) => { OnMoveLeft(); };
		this.buttonRight.OnTouched = (Button b) => { OnMoveRight(); };

		this.buttonCollectBonus.OnTouched = (Button b) =>
		{
			this.locoSlotsGameClient.RequestRoomDailyBonusHourlyCollect();
		};

		this.buttonBuyCoins.OnTouched = (Button b) => 
		{
			gameClient.RequestCurrencyPacks(CurrencyType.Coins);
		};
	}

	//--------------------------------------
	protected override void OnUpdate()
	{
		base.OnUpdate();
		
		// Once the wait is over, this branch runs every frame, keeping the label hidden and the
		// collect button enabled.
		if(timeForNextBonus <= 0)
		{
			this.labelNextBonus.gameObject.SetActive(false);
			buttonCollectBonus.Enable();
		}
		else
		{
			// Frame time in seconds is turned into whole milliseconds; the fraction below one
			// millisecond is carried to the next frame.
			float frameMillis = Time.deltaTime*1000 + millisCarried;
			// At 0.0166 s per frame, 16.6 ms gives 16 subtracted and 0.6 carried; the next frame
			// gives 17.2, so 17 is subtracted and 0.2 carried.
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
				// With 3725 s left, hh=1, secondsInHour=125, mm=2 and ss=5, so the localized
				// prefix is followed by "01:02:05".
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
		SubscribeToServerExtension("room.dailyBonusHourlyInfo", OnReceivedDailyBonusHourlyInfo);
		SubscribeToServerExtension("room.dailyBonusHourlyCollect", OnReceivedDailyBonusHourlyCollect);
	}
	
	//--------------------------------------
	protected override void OnReceivedCurrencyPacks(ServerCommand command)
	{       
		BaseEvent baseEvent =  command.SmartFoxEvent;
		SFSObject sfsOut    =  baseEvent.Params["params"] as SFSObject;
		
		//if "zone" is in the response is for mall plugin
		if(!sfsOut.ContainsKey("zone")){
			// Any open store popup is closed first, and a new one is opened with this reply's
			// data.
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

		// Lower-cased names from the config; an empty list lets every room through.
		var activeRooms = configHash.GetList<string>("active_rooms").ToLower();

		var roomsList = obj.GetSFSArray("rooms");
		// Only the data list is cleared here; the widget list is filled by CreateRooms.
		roomDataList.Clear();

		for(int i =0; i< roomsList.Size(); i++)
		{
			LocoSlotsRoom newRoom = new LocoSlotsRoom(roomsList.GetSFSObject(i) );

			// A room is enabled only when it is active, the player's level reaches the room's
			// level and CanJoin is true; otherwise IsEnabled is not set here.
			if(newRoom.Active && gameClient.Player.UserVariables.Level >= newRoom.Level && newRoom.CanJoin)
			{
				newRoom.IsEnabled = true;
			}

			// A room is kept when the config list is empty, when it is Fake, or when its
			// lower-cased name is in the list. With active_rooms ["Gold"], a room named "GOLD"
			// matches "gold" and is kept.
			if ((activeRooms.Count == 0) || newRoom.Type == LocoSlotsRoom.RoomType.Fake || 
				(activeRooms.IndexOf(newRoom.RoomName.ToLowerInvariant()) != -1)){
				roomDataList.Add(newRoom);
			}
		}
		// The game client gets this same list instance.
		this.locoSlotsGameClient.ListRooms = roomDataList;

		StartCoroutine(InitRooms());
	}

	//--------------------------------------
	private void OnReceivedRoomUnlock(ISFSObject obj)
	{
		Debug.Log("RECEIVED ROOMUNLOCK: " + obj.GetDump(true));
	}

	//--------------------------------------
	private void OnReceivedDailyBonusHourlyInfo(ISFSObject obj)
	{
		Debug.Log("RECEIVED DAILYBONUSHOURLYINFO: " + obj.GetDump(true));
		UpdateBonusRemainingTime(obj.GetLong("nextTimeCollection"));
	}

	//--------------------------------------
	private void OnReceivedDailyBonusHourlyCollect(ISFSObject obj)
	{
		Debug.Log("RECEIVED DAILYBONUSHOURLYCOLLECT: " + obj.GetDump(true));
		UpdateBonusRemainingTime(obj.GetLong("nextTimeCollection"));
	}

	//--------------------------------------
	private IEnumerator InitRooms()
	{
		this.CreateRooms();

		IsAnimating = true;
		this.CurrentTopRoomIdx = PlayerPrefs.GetInt("game.slots.lobby.lastroom");
		// A saved index outside 0..Count-3 falls back to 0. With 10 widgets a saved 8 exceeds 7
		// and becomes 0; with fewer than 3 widgets every value becomes 0.
		CurrentTopRoomIdx = (CurrentTopRoomIdx < 0 || CurrentTopRoomIdx > roomWidgetList.Count - 3) ? 0 : CurrentTopRoomIdx;
		OldTopRoomIdx = CurrentTopRoomIdx;
		CurrentAccumDelay = 0f;
		// Rooms below this index are snapped straight into place, and those at or above it are
		// animated and have their images preloaded. With top 6 the threshold is 2, so rooms 0 and
		// 1 snap.
		int threshold = CurrentTopRoomIdx - FIRST_CURVE_ID;
		
		{
			var downloadController = GameController.GetInstance().DownloadController;
			// Each animation pass is bracketed by ShoutWagonStartStatic and ShoutWagonStopStatic.
			LocoSlotsShouter.ShoutWagonStartStatic();
			{
				var imagesToPreload = new List<string>();
				for (int i = 0; i < roomWidgetList.Count; i++)
				{
					var room = roomWidgetList[i];
					if (room != null && !room.Room.IsBaseRoom && i >= threshold)
					{
						imagesToPreload.Add(room.Room.RoomImageResource);
					}
				}

				// The animation waits for the preload coroutine to complete.
				yield return StartCoroutine(downloadController.PreloadImages(imagesToPreload));
			}
		}
		
		LocoSlotsGameClient.HideLoadingMessage();
		
		{
			var oldAnimationTime = AnimationDuration;
			AnimationDuration = oldAnimationTime * 0.5f;
			int pendingRooms = 0;
			for (int i = 0; i < roomWidgetList.Count; i ++)
			{
				var room = roomWidgetList[i];
				
				if (room != null)
				{
					// Same position formula as UpdateRooms: with top 0, room 0 goes to 4 and room
					// 6 goes to -2.
					var pos = ((CurrentTopRoomIdx - i) + FIRST_CURVE_ID);

					if (i >= threshold)
					{
						// The second argument grows by one for each animated room. A positive
						// returned duration counts the room as pending, and its OnFinished
						// callback decrements the shared counter that the wait loop below polls.
						var moveDur = room.MoveTo(pos, i - threshold);
						if (moveDur > 0)
						{
							pendingRooms++ ;
						}
						
						CurrentAccumDelay += AccumDelay;
						room.OnFinished = (r) => {
							pendingRooms --;
						};
					}
					else {
						room.SnapTo(pos);
					}
				}
			}
			AnimationDuration = oldAnimationTime;
			while (pendingRooms > 0) yield return null;
		}
		// Once every pending widget has finished, moves are allowed again and the arrows are shown
		// according to the new top.
		LocoSlotsShouter.ShoutWagonStopStatic();
		IsAnimating = false;
		UpdateNavigationButtons();
	}

	//--------------------------------------
	private void CreateRooms()
	{
		for(int i=0; i < roomDataList.Count; i++)
		{
			GameObject newRoomObject = InstantiateObject(WidgetLobbyOldRoom, listRooms.transform);
			WidgetLobbyOldRoom newRoomWidget = newRoomObject.GetComponent<WidgetLobbyOldRoom>();

			roomWidgetList.Add(newRoomWidget);

			// Each widget gets the level of the next room; the last room gets its own level.
			int nextRoomLevel = roomDataList[i].Level;
			if(roomDataList.Count > (i+1) )
			{
				nextRoomLevel = roomDataList[i+1].Level;
			}

			string roomName =  roomDataList[i].RoomName;
			newRoomWidget.Init(this, i, roomDataList[i], nextRoomLevel, "LobbyRoomImage_" + roomName, spline);
			// Each widget is placed at its starting point before InitRooms moves it.
			newRoomWidget.SnapToInit();
		}
	}


	private bool SetNewTop(int newTop)
	{
		// With 10 widgets, top 6 and +3, the result 9 clamps to 7. The method returns false when
		// the clamped value equals the current top, so no animation starts and nothing is saved.
		int clampNewTop = Mathf.Clamp(newTop, 0, roomWidgetList.Count - 3);
		
		if(clampNewTop != CurrentTopRoomIdx)
		{
			OldTopRoomIdx = CurrentTopRoomIdx;
			CurrentTopRoomIdx = clampNewTop;
			PlayerPrefs.SetInt("game.slots.lobby.lastroom", CurrentTopRoomIdx);
			return true;
		}
		else
			return false;
	}
	
	//--------------------------------------
	#region UP_DOWN_ANIMATION


	//--------------------------------------
	//--------------------------------------
	//--------------------------------------
	private void OnMoveLeft()
	{
		MoveRooms(-ITEMS_TO_MOVE);
	}

	//--------------------------------------
	private void OnMoveRight()
	{
		MoveRooms(ITEMS_TO_MOVE);
	}
	
	//--------------------------------------
	private bool CanMoveLeft()
	{
		// The same bounds that SetNewTop clamps to, so an arrow is shown only when a press can
		// change the top.
		return (!IsAnimating) && this.CurrentTopRoomIdx > 0;
	}
	
	//--------------------------------------
	private bool CanMoveRight()
	{
		return (!IsAnimating) && this.CurrentTopRoomIdx < roomWidgetList.Count - 3;
	}
	
	//--------------------------------------
	private void UpdateNavigationButtons()
	{
		this.buttonLeft.ShowNode(CanMoveLeft());
		this.buttonRight.ShowNode(CanMoveRight());
	}
	
	//--------------------------------------
	private void MoveRooms(int inc)
	{
		// A press during an animation is ignored, and so is a press that would not change the top.
		if(!IsAnimating && SetNewTop(CurrentTopRoomIdx + inc))
		{
			StartCoroutine(UpdateRooms());
		}
	}
	
	//--------------------------------------
	private IEnumerator UpdateRooms()
	{
		IsAnimating = true;
		LocoSlotsShouter.ShoutWagonStartStatic();

		var downloadController = GameController.GetInstance().DownloadController;
		var imagesToPreload = new List<string>();
		for (int i = 0; i < roomWidgetList.Count; i ++)
		{
			// When the top decreased or stayed, rooms are visited from last to first; otherwise
			// from first to last. This order decides which rooms are reached with a larger
			// CurrentAccumDelay.
			var iter = CurrentTopRoomIdx <= OldTopRoomIdx ? roomWidgetList.Count - 1 - i : i;
			var room = roomWidgetList[iter];
			var pos = (FIRST_CURVE_ID - (iter - CurrentTopRoomIdx));
			// Only non-base rooms that can reach their new position have their images preloaded.
			if (!room.Room.IsBaseRoom && room.CanMoveTo(pos))
			{
				imagesToPreload.Add(room.Room.RoomImageResource);
			}
		}

		int preLoadingCount = 0;
		// The callback gets the number of images that need loading; the loading message is shown
		// only when that number is above zero and hidden again after the preload.
		yield return StartCoroutine(downloadController.PreloadImages(imagesToPreload,
		                                                             (numPreload) =>
		{
			preLoadingCount = numPreload;
			if (preLoadingCount > 0) LocoSlotsGameClient.ShowLoadingMessage();
		}));

		if (preLoadingCount > 0)
		{
			LocoSlotsGameClient.HideLoadingMessage();
		}
		
		int pendingRooms = 0;
		CurrentAccumDelay = 0f;
		for (int i = 0; i < roomWidgetList.Count; i ++)
		{
			var iter = CurrentTopRoomIdx <= OldTopRoomIdx ? roomWidgetList.Count - 1 - i : i;
			var room = roomWidgetList[iter];
			var pos = (FIRST_CURVE_ID - (iter - CurrentTopRoomIdx));
			if (room.MoveTo(pos) > 0)
			{
				pendingRooms ++;
			}
			// Only active widgets add to the accumulated delay.
			if (room.IsActive())
			{
				CurrentAccumDelay += AccumDelay;
			}
			room.OnFinished = (r) => {
				pendingRooms --;
			};
		}
		// IsAnimating is still true here, so both arrows are hidden until the rooms stop.
		UpdateNavigationButtons();
		while (pendingRooms > 0) yield return null;
		IsAnimating = false;
		UpdateNavigationButtons();
		LocoSlotsShouter.ShoutWagonStopStatic();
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
			// Remaining wait = server collection time minus the client clock adjusted by
			// TimeOffset. With next 1,000,000, a client clock of 950,000 and an offset of 10,000,
			// this gives 60,000 ms, shown as 00:01:00.
			this.timeForNextBonus = nextTimeCollection - (TimeUtils.CurrentTimeMillis() - gameClient.TimeOffset);
		}
	}
	#endregion

	protected override void OpenPopupLevelUp()
	{
		// Opens the level-up popup with paramsLevelUp.
		this.OpenPopupGame<PopupLocoLevelUp> ((p) => 
		                                      {
			p.InitPopup(paramsLevelUp);
		}
		);
	}
}
