/*
 * Drives one lobby room card that travels along a BSpline, tilting its name and body sprites,
 * spinning its wheels and showing sparkles while it moves, and offers a play button that enters
 * the room or asks to download it first. Init must run first: it stores the scene, spline and
 * room, wires the button, and sets the level label and level-point list. SnapTo and SetToTime
 * place the card instantly, while MoveTo and MoveToInc work out a duration and a stagger delay and
 * hand them to Play. Play builds one parallel action and runs it either at once or after the
 * remote name sprite has loaded. CurrentCurve and currentTime are shared by placement and
 * animation, and OnAnimFinished re-enables the button, hides the card at either spline end and
 * fires OnFinished once.
 */
using TaldaRio;
using TaldaRio.Extensions;
using System;
using UnityEngine;

public class WidgetLobbyOldRoom : Node
{
    /// <summary>
    /// Formatted with the room name to give the key passed to CheckReminderAndRun.
    /// </summary>
    public const string ROOM_REMINDER_KEY = "locoslots.downloadbundle.{0}";
	private LocoSlotsGameClient locoSlotsGameClient;
	private LocoSlotsLobbyOldScene lobbyScene;

	Button buttonPlay;

	tk2dTextMesh labelLevel;
	tk2dTextMesh labelRoomInfo;

	tk2dSprite spriteRoomName;
	RemoteSprite spriteRoomNameRemote;
	tk2dSprite spriteRoomBody;
	tk2dSprite spriteWheelLeft;
	ParticleSystem fxWheelLeft;
	tk2dSprite spriteWheelRight;
	ParticleSystem fxWheelRight;

	public LocoSlotsRoom Room;

	WidgetLobbyRoomLevelPoints listPoints1Level;
	WidgetLobbyRoomLevelPoints listPoints2Level;
	WidgetLobbyRoomLevelPoints listPoints3Level;

	private int id;

	/// <summary>
	/// Set by MoveTo to (curveDiff + 1) × AnimationDuration and used by every timed part of Play.
	/// </summary>
	private float finalDuration;

	private BSpline spline;
	/// <summary>
	/// Spline parameter of the card's position; the follow-spline action updates it every frame, so
	/// a new move starts from wherever an interrupted one stopped.
	/// </summary>
	private float currentTime;

    /// <summary>
    /// Kept so StopAnimations can stop the previous move before a new one starts.
    /// </summary>
    private NodeActionParallel moveAnimNode;

	private AssetBundleManager.MasterBundleConfig masterBundle;

	/// <summary>
	/// True when moving to a higher curve index; it picks the tilt sign, the wheel speeds and which
	/// wheel sparkles.
	/// </summary>
	private	bool animatingLeft;

	public int CurrentCurve { get; private set; }

	public delegate void OnFinishedDelegate(WidgetLobbyOldRoom room);
	/// <summary>
	/// One-shot callback: OnAnimFinished clears it after calling it.
	/// </summary>
	public OnFinishedDelegate OnFinished;

	protected override void OnAwake()
	{
		base.OnAwake();
		locoSlotsGameClient = gameClient as LocoSlotsGameClient;
		buttonPlay = GetChildButton("ButtonPlay");
		// The button and both labels stay hidden until Init decides which of them to show.
		buttonPlay.SetActive(false);

		labelLevel = GetChildLabel("LabelLevel");
		labelLevel.SetActive(false);

		labelRoomInfo = GetChildLabel("LabelRoomInfo");
		labelRoomInfo.SetActive(false);

		spriteRoomName = GetChildSprite("RoomName");
        spriteRoomNameRemote = GetChildWidget<RemoteSprite>("RoomName");
        spriteRoomNameRemote.CacheType = DownloadController.CacheType.VersionMem;
		spriteRoomNameRemote.SpinnerScale = 2.0f;

		spriteRoomBody = GetChildSprite("RoomBody");

		spriteWheelLeft = GetChildSprite("WheelLeft");

		fxWheelLeft = GetChildWidget<ParticleSystem>("WheelLeftFX");

		// The sparkle particles are optional; when present they share the wheel's layer one order
		// above it, so they draw over the wheel.
		if (fxWheelLeft != null)
		{
			fxWheelLeft.Stop();
			fxWheelLeft.gameObject.SetSortingLayer(spriteWheelLeft.GetSortingLayer());
			fxWheelLeft.gameObject.SetSortingOrder(spriteWheelLeft.GetSortingOrder() + 1);
		}

		spriteWheelRight = GetChildSprite("WheelRight");

        fxWheelRight = GetChildWidget<ParticleSystem>("WheelRightFX");

		if (fxWheelRight != null)
		{
            fxWheelRight.Stop();
			fxWheelRight.gameObject.SetSortingLayer(spriteWheelRight.GetSortingLayer());
			fxWheelRight.gameObject.SetSortingOrder(spriteWheelRight.GetSortingOrder() + 1);
		}

		listPoints1Level = GetChildWidget<WidgetLobbyRoomLevelPoints>("ListPoints1Level");
		listPoints2Level = GetChildWidget<WidgetLobbyRoomLevelPoints>("ListPoints2Level");
		listPoints3Level = GetChildWidget<WidgetLobbyRoomLevelPoints>("ListPoints3Level");
	}

	/// <summary>
	/// The result depends only on the bundle looked up for this card's room in Init, not on the
	/// argument.
	/// </summary>
	public bool IsRoomDownloaded(LocoSlotsRoom room)
	{
		return this.masterBundle != null && this.masterBundle.IsDownloaded();
	}

	public void Init(LocoSlotsLobbyOldScene lobbyScene, int id, LocoSlotsRoom room, int nextLevel, string roomName, BSpline spline)
	{
		this.id = id;
		this.lobbyScene = lobbyScene;
		this.Room = room;
		this.spline = spline;
		this.masterBundle = LocoSlotsGameClient.GetRoomMasterBundle(room.RoomName);

		// Taps are ignored while the lobby is animating; a room that is not downloaded goes
		// through the reminder prompt, which gets the localized message, the per-room key, the
		// GoToRoom callback and a title.
		buttonPlay.OnTouched = 
			delegate(Button _ ) 
			{
				if (!lobbyScene.IsAnimating)
				{
					if (this.IsRoomDownloaded(room))
					{
						locoSlotsGameClient.GoToRoom(room, true);
					}
					else
					{
						this.CheckReminderAndRun(
							Locales.GetInstance()
								.Get(
									"LocoSlotsLobbyScene.DownloadReminder",
									Locales.GetInstance().Get((string.Format("LocoSlots.Rooms.{0}", room.RoomName)))),
									string.Format(ROOM_REMINDER_KEY, room.RoomName),
									delegate()
									{
										locoSlotsGameClient.GoToRoom(room, true);
									},
									Locales.GetInstance().Get("LocoSlotsLobbyScene.DownloadReminderTitle")
								);
					}
				}
			};


		// The play button shows only for an active room that the player's level reaches and that
		// can be joined; otherwise the label shows the locked or level-required text, and for an
		// inactive room only its text is set here.
		if (room.Active) 
		{
			if (gameClient.Player.UserVariables.Level >= room.Level)
			{
				if (room.CanJoin) 
				{
					buttonPlay.SetActive(true);
				}
				else 
				{
					labelLevel.SetActive(true);
					labelLevel.text = TaldaRio.Singleton<TaldaRio.Locales>.GetInstance().Get("LobbyScene.RoomLocked");

				}
			} 
			else 
			{
				labelLevel.SetActive(true);
				labelLevel.text = TaldaRio.Singleton<TaldaRio.Locales>.GetInstance().Get("LobbyScene.RoomLevel", room.Level);
			}
		}
		else
		{
			labelLevel.text = TaldaRio.Singleton<TaldaRio.Locales>.GetInstance().Get("LobbyScene.RoomLocked");
		}

		// E.g. nextLevel 10 and room.Level 6 give 3, which selects the three-level list; a player
		// at level 8 gives playerLevelDiff 1. Values of 0 or less hide all three lists.
		int levelDiff = nextLevel - room.Level - 1;
		int playerLevelDiff = nextLevel - gameClient.Player.UserVariables.Level - 1;

		if (levelDiff == 1)
		{
			listPoints1Level.gameObject.SetActive(true);
			listPoints2Level.gameObject.SetActive(false);
			listPoints3Level.gameObject.SetActive(false);

			listPoints1Level.Init(playerLevelDiff, levelDiff);

		}
		else if (levelDiff == 2)
		{
			listPoints1Level.gameObject.SetActive(false);
			listPoints2Level.gameObject.SetActive(true);
			listPoints3Level.gameObject.SetActive(false);

			listPoints2Level.Init(playerLevelDiff, levelDiff);
		}
		else if (levelDiff > 2)
		{
			listPoints1Level.gameObject.SetActive(false);
			listPoints2Level.gameObject.SetActive(false);
			listPoints3Level.gameObject.SetActive(true);

			listPoints3Level.Init(playerLevelDiff, levelDiff);
		}
		else
		{
			listPoints1Level.gameObject.SetActive(false);
			listPoints2Level.gameObject.SetActive(false);
			listPoints3Level.gameObject.SetActive(false);
		}

		CurrentCurve = 0;
		currentTime = 0;
	}

	public void SetDebugInfo(string info)
	{
		labelRoomInfo.SetActive(!string.IsNullOrEmpty(info));
		labelRoomInfo.text = !string.IsNullOrEmpty(info) ? info : string.Empty;
	}

	public void SnapToInit()
	{
		SnapTo(0, false);
	}

	public void SnapTo(int curve, bool first = false)
	{
		// The clamp allows CurveCount itself; `first` chooses the curve's start time instead of
		// its end time.
		curve = Mathf.Clamp(curve, 0, spline.CurveCount);
		Pair<float, float> curveTime = spline.GetCurveTime(curve);
		float time = !first ? curveTime.Second : curveTime.First;
		Vector3 localPoint = spline.GetPoint(time);

		transform.localPosition = localPoint;
		// Turns the card to face along the spline's direction at that time.
		transform.LookAt2D(localPoint + spline.GetDirection(time));


		CurrentCurve = curve;
		currentTime = time;

		UpdateVisibility();
	}

	public void SetToTime(float time, bool first)
	{
		Vector3 localPoint = spline.GetPoint(time);

		transform.localPosition = localPoint;
		transform.LookAt2D(localPoint + spline.GetDirection(time));


		// The curve index is derived from the time here, not passed in.
		CurrentCurve = spline.FitCurve(time, first);
		currentTime = time;

		UpdateVisibility();
	}

	public float MoveToInc(int incStep, int delay = -1)
	{
		return MoveTo(CurrentCurve + incStep, delay);
	}

    public bool CanMoveTo(int curve)
    {
        // True only when the clamped target differs from the current curve, the same test MoveTo
        // uses before animating.
        return (Mathf.Abs(Mathf.Clamp(curve, 0, spline.CurveCount) - CurrentCurve) > 0);
    }

	public float MoveTo(int curve, int delay = -1)
	{
		curve = Mathf.Clamp(curve, 0, spline.CurveCount);

		int curveDiff = Mathf.Abs(curve - CurrentCurve);
		
		if (curveDiff > 0)
		{
			// E.g. moving from curve 2 to 5 with an AnimationDuration of 0.5 gives (3 + 1) × 0.5 =
			// 2 s.
			finalDuration = (curveDiff + 1)*lobbyScene.AnimationDuration;

			if (delay < 0)
			{
				// An active card starts at once; a hidden one waits by its index distance from
				// OldTopRoomIdx minus 4 when moving up or minus 3 when moving down, never below 0.
				// E.g. id 10 and top index 3 moving up give 3 steps.
				delay = IsActive ? 0 : Mathf.Max(0, Mathf.Abs(id - lobbyScene.OldTopRoomIdx) - (4 - (curve > CurrentCurve ? 0 : 1)));
			}

			// This must be computed before CurrentCurve is overwritten.
			animatingLeft = (curve > CurrentCurve);
			CurrentCurve = curve;

			// The delay in steps becomes seconds, plus the scene's accumulated delay; the returned
			// total lets callers wait for the whole move.
			return Play(delay*lobbyScene.AnimationDuration + lobbyScene.CurrentAccumDelay);
		}

		return 0;
	}

	float Play(float delay = 0)
	{
		// Activated first so the actions run even if the card was hidden at a spline end.
		this.SetActive(true);

		StopAnimations();

        Action doAnim = delegate
        {
            moveAnimNode = new NodeActionParallel();

            // E.g. a delay of 0, finalDuration 2 and AnimationDuration 0.5 give easeOutTime 0.15
            // and sparkleTime 1.85, when the sprites start tilting back to 0°.
            float easeOutTime = lobbyScene.AnimationDuration*0.3f;

            float sparkleTime = delay + finalDuration - easeOutTime;

            moveAnimNode.Add(
                new NodeActionSequence(
                    new NodeActionDelay(delay),

                    new NodeActionRotateToQuat(
                        lobbyScene.AnimationDuration,
                        Quaternion.Euler(0, 
                                         0, 
                                         !animatingLeft ? 8 : -8
                        ),
                        false,
                        true
                    ) 
                    { 
                        GameObject=spriteRoomName.gameObject, 
                        Interpolator = new Interpolator.BounceOut()
                    }
                )
            );

            moveAnimNode.Add(
                new NodeActionSequence(
                    new NodeActionDelay(delay),

                    new NodeActionRotateToQuat(
                        lobbyScene.AnimationDuration,
                        Quaternion.Euler(0, 
                                         0, 
                                         !animatingLeft ? 10 : -10
                        ),
                        false,
                        true
                    ) 
                    { 
                        GameObject=spriteRoomBody.gameObject, 
                        Interpolator = Interpolator.Exp10Out 
                    }
                )
            );
            moveAnimNode.Add(
                new NodeActionSequence(
                    new NodeActionDelay(sparkleTime),

                    new NodeActionRotateToQuat(
                        lobbyScene.AnimationDuration,
                        Quaternion.Euler(0, 
                            0, 
                            0
                        ),
                        false,
                        true
                    ) 
                    { 
                        GameObject=spriteRoomName.gameObject, 
                        Interpolator = new Interpolator.BounceOut()
                    }
                )
            );

            moveAnimNode.Add(
                new NodeActionSequence(
                    new NodeActionDelay(sparkleTime),

                    new NodeActionRotateToQuat(
                        lobbyScene.AnimationDuration,
                        Quaternion.Euler(0, 
                            0, 
                            0
                        ),
                        false,
                        true
                    ) 
                    { 
                        GameObject=spriteRoomBody.gameObject, 
                        Interpolator = Interpolator.Exp10Out 
                    }
                )
            );

            //Spline
            NodeActionSequence splineAnim = new NodeActionSequence();
            // Follows the spline from currentTime to the end of the target curve; finishing this
            // branch is what calls OnAnimFinished.
            if (delay > 0)
            {
                splineAnim.Add(new NodeActionDelay(delay));
            }
            splineAnim.Add(
                new NodeActionFollowSpline(
                    finalDuration,
                    spline,
                    true,
                    currentTime,
                    spline.GetCurveTime(CurrentCurve).Second
                ) 
                { 
                    Interpolator = new Interpolator.Sin() 
                }.OnUpdate(
                    delegate(NodeAction a)
                    {
                        currentTime = (a as NodeActionFollowSpline).CurrentTime;
                    }
                )
            );
            splineAnim.OnFinish(
                delegate(NodeAction a)
                {
                    OnAnimFinished();
                }
            );
            moveAnimNode.Add(splineAnim);


            NodeActionParallel wheelAnim = new NodeActionParallel();
            // Gives 360° per AnimationDuration of travel, e.g. 2 / 0.5 × 360 = 1440°; when moving
            // left the left wheel turns 1440° and the right 2880°, and the factors swap, with
            // negative angles, when moving right.
            float wheelRotation = 360 * (animatingLeft ? 1 : -1) * (finalDuration / lobbyScene.AnimationDuration);

            wheelAnim.Add(
                new NodeActionRotateBy(
                    finalDuration,
                    wheelRotation * (animatingLeft ? 1 : 2),
                    null
                )
                {
                    GameObject = spriteWheelLeft.gameObject,
                    Interpolator = new Interpolator.Sin()
                }
            );
            wheelAnim.Add(
                new NodeActionRotateBy(
                    finalDuration,
                    wheelRotation * (animatingLeft ? 2 : 1),
                    null
                )
                {
                    GameObject = spriteWheelRight.gameObject,
                    Interpolator = new Interpolator.Sin()
                }
            );

            moveAnimNode.Add(
                new NodeActionSequence(
                    new NodeActionDelay(delay),
                    wheelAnim
                )
            );

            // Sparkles start 10% of AnimationDuration after the delay and stop finalDuration − 0.5
            // × AnimationDuration later, e.g. at 0.05 s and 1.8 s in the example above.
            moveAnimNode.Add(
                new NodeActionSequence(
                    new NodeActionDelay(delay + lobbyScene.AnimationDuration*0.1f).OnFinish(
                        delegate(NodeAction a)
                        {
                            StartMovement();
                        }
                    ),
                    new NodeActionDelay(finalDuration-lobbyScene.AnimationDuration*0.5f).OnFinish(
                        delegate(NodeAction a)
                        {
                            StopMovement();
                        }
                    )
                )
            );


            RunAction(moveAnimNode);
        };

		// For rooms other than the base room the animation waits for the remote name sprite and
		// runs whether or not it loaded, so the returned time does not include that wait.
		if (Room.IsBaseRoom)
		{
			doAnim();
		}
		else
		{
            spriteRoomNameRemote.SetSprite(Room.RoomImageResource, delegate(bool success) {
                doAnim.Invoke();
            });
		}

		// The button stays disabled until OnAnimFinished re-enables it.
		buttonPlay.Disable();

		return this.finalDuration + delay;
	}

	void StartMovement()
	{
		PlaySparkleFX();
	}

	void StopMovement()
	{
		StopSparkleFX();
	}

	void StopAnimations()
	{
        StopAction(moveAnimNode);
	}

	private void UpdateVisibility()
	{
		// The card is visible only strictly between the two spline ends, so moving onto curve 0 or
		// CurveCount hides it.
		this.SetActive(CurrentCurve != 0 && CurrentCurve != spline.CurveCount);
	}

	void PlaySparkleFX()
	{
        // Only one wheel sparkles: the right one when moving left, the left one otherwise.
        if (animatingLeft)
			fxWheelRight.Play();
		else
			fxWheelLeft.Play();
	}

	void StopSparkleFX()
	{
		fxWheelRight.Stop();
        fxWheelLeft.Stop();
	}

	void OnAnimFinished()
	{
		buttonPlay.Enable();

		StopSparkleFX();

		UpdateVisibility();

		// Cleared after the call so each subscription fires for one move only.
		if (OnFinished != null)
		{
			OnFinished(this);
			OnFinished = null;
		}
	}
}
