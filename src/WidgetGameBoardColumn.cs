/*
 * Drives one reel column of a slot machine: three fixed slot sprites, a ring of twelve carrousel
 * sprites that scroll downward while the reel spins, and an optional expanding wild overlay.
 * OnAwake finds the child objects and measures the row spacing, and Init must run next to bind the
 * spin machine and slot machine and to draw random starting symbols. A spin is RunCarrousel, then
 * UpdateColumn each frame, then StopCarrousel. StopCarrousel picks a stop index and writes
 * CurrentObjectIds into three carrousel sprites. When wrapping reaches that index, the slot
 * sprites reappear and OnEndCarrousel fires. UpdateObjects, ShowFinalResults, the highlight
 * methods, the sound methods and the expandible methods all read the symbol ids it stored.
 */
using System.Collections;
using UnityEngine;

using TaldaRio;
using TaldaRio.Extensions;

public class WidgetGameBoardColumn : WidgetContainer
{
    /// <summary>
    /// Raised from UpdateColumn in the frame the spinning column comes to rest.
    /// </summary>
    public delegate void OnEndCarrouselDelegate(WidgetGameBoardColumn column);

    /// <summary>
    /// Count of children named CarrouselObject1 to CarrouselObject12 looked up in OnAwake; it is
    /// static, so every column shares it.
    /// </summary>
    private static int numCarrouselObjects = 12;

    private LocoSlotsGameClient locoSlotsGameClient;
    private tk2dSprite[] slotObjects;
    private tk2dTextMesh[] slotObjectsValue;
    private AnimationPlayer[] slotPlayers;
    /// <summary>
    /// Symbol ids shown when the reel stops, with index 0 for SlotObject1; StopCarrousel copies
    /// these into the carrousel.
    /// </summary>
    public byte[] CurrentObjectIds;
    /// <summary>
    /// Final ids; animation keys, sound keys and the wild lookup in AssignExpandibleObject read
    /// them, so they must be set by UpdateObjects first (Init does this).
    /// </summary>
    public byte[] ResultObjectIds;
    private GameObject carrousel;
    private tk2dSprite[] carrouselObjects;
    /// <summary>
    /// Index of the carrousel sprite that most recently wrapped back to the top; it only changes
    /// when a wrap happens.
    /// </summary>
    private int carrouselIndexTopPos;
    /// <summary>
    /// UpdateColumn stops the spin once carrouselIndexTopPos equals this value.
    /// </summary>
    private int carrouselIndexToStopPos;
    private Vector3 carrouselTopPosition;
    private Vector3 carrouselBottomPosition;
    public OnEndCarrouselDelegate OnEndCarrousel;

    /// <summary>
    /// Seconds to scroll one row spacing, so the speed is distanceSlotObjects / 0.1 units per
    /// second.
    /// </summary>
    private float timeMoveBetweenObjects = 0.1f;
    /// <summary>
    /// Number of symbol ids that Init draws its random start symbols from.
    /// </summary>
    private int numObjects = 1;
    /// <summary>
    /// Row height, taken as the y gap from SlotObject1 to SlotObject2; it also sizes the carrousel
    /// wrap line and the expandible offsets.
    /// </summary>
    private float distanceSlotObjects;
    /// <summary>
    /// Set by StopCarrousel; spinning goes on until the stop index is reached.
    /// </summary>
    private bool carrouselStop;
    public bool CarrouselRunning { get; private set; }

    WidgetGameSlotObjectExpandible objectExpandible;
    bool hasObjectExpandible = false;

    WidgetGameSpinMachine spinMachine;
    SlotMachine slotMachine;


    protected override void OnAwake()
    {
        base.OnAwake();

        locoSlotsGameClient = gameClient as LocoSlotsGameClient;

        // The column always has exactly three rows; the loop and later code index 0 to 2.
        slotObjects = new tk2dSprite[3];
        slotObjectsValue = new tk2dTextMesh[3];
        slotPlayers = new AnimationPlayer[3];
        for (int i =0 ; i<3 ; ++i)
        {
            slotObjects[i] = GetChildSprite("SlotObject" + (i+1));
            slotObjectsValue[i] = GetChildLabel("SlotObjectValue" + (i+1));
            slotObjectsValue[i].SetActive(false);
            // The AnimationPlayer is optional; PlaySlotFX skips rows where it is null.
            if (slotObjects[i] != null)
            {
                slotPlayers[i] = slotObjects[i].GetComponent<AnimationPlayer>();
            }
        }
        // Needs SlotObject1 and SlotObject2 to exist.
        distanceSlotObjects = slotObjects[0].gameObject.transform.position.y - slotObjects[1].gameObject.transform.position.y;

        numObjects = GameController.GetGlobalInt(locoSlotsGameClient.GetRoomName() + ".slots_machine.num_objects", 1, "rooms_properties", null);
        objectExpandible = GetChildWidget<WidgetGameSlotObjectExpandible>("SlotObjectExpandible");

        carrouselObjects = new tk2dSprite[numCarrouselObjects];
        for(int i=0; i<numCarrouselObjects; ++i)
        {
            carrouselObjects[i] = GetChildSprite("CarrouselObject" + (i+1));
        }
        carrouselIndexTopPos = 0;
        carrouselIndexToStopPos = 0;

        // An object that drops below the bottom line, one row spacing under the last carrousel
        // sprite, is moved back relative to the first sprite's starting position.
        carrouselTopPosition = carrouselObjects[0].transform.position;
        carrouselBottomPosition = carrouselObjects[carrouselObjects.Length - 1].transform.position;
        carrouselBottomPosition.y = carrouselBottomPosition.y - distanceSlotObjects;

        CurrentObjectIds = new byte[3];

        carrousel = GetChildGameObject("Carrousel");

        carrouselStop = false;
        CarrouselRunning = false;
    }

    /// <summary>
    /// Must run after OnAwake and before any spin or highlight, since PlaySlotFX and
    /// AssignExpandibleObject use the references stored here.
    /// </summary>
    public void Init (WidgetGameSpinMachine spinMachine, SlotMachine slotMachine)
    {
        this.spinMachine = spinMachine;
        this.slotMachine = slotMachine;

        bool expandibleDown = LocoSlotsGameClient.GetCurrentRoomFlag("slots_machine.wild_expandible_down", false);
        bool expandibleUp = LocoSlotsGameClient.GetCurrentRoomFlag("slots_machine.wild_expandible_up", false);
        // Expanding wilds are on if either room flag is set; the up flag alone decides the
        // direction passed to the overlay.
        this.hasObjectExpandible = expandibleDown || expandibleUp;
        objectExpandible.Init(distanceSlotObjects, expandibleUp);

        byte[] initialObjects = new byte[3];
        for ( int i=0; i<initialObjects.Length; ++i)
            initialObjects[i] = (byte)UnityEngine.Random.Range(0, numObjects);
        // The same array is passed as original and result, so no row differs and ShowFinalResults
        // has nothing to flip.
        UpdateObjects(initialObjects, initialObjects, null);
        ShowSlotObjects(false, null);

        // Only the first eleven carrousel sprites get slot1 to slot11 here; the twelfth keeps its
        // sprite until StopCarrousel writes one.
        for(int i=0; i<carrouselObjects.Length-1; ++i)
        {
            carrouselObjects[i].SetSprite("slot" + (i+1));
        }
    }

    /// <summary>
    /// Must be called every frame by the owner; it does nothing unless a spin is running.
    /// </summary>
    public void UpdateColumn()
    {
        if (CarrouselRunning)
        {
            // Moves a fraction of a row that matches the frame time: with deltaTime 0.02 and a
            // spacing of 1.5 it moves 1.5 * 0.2 = 0.3 units.
            float moveDistance = distanceSlotObjects * (Time.deltaTime / timeMoveBetweenObjects);

            Vector3 position = carrousel.transform.position;
            position.y = position.y - moveDistance;
            carrousel.transform.position = position;

            ReallocateCarrouselObjects();

            // carrouselIndexTopPos keeps its value between wraps, so once it matches the target
            // the stop takes effect in that same frame.
            if (carrouselStop && carrouselIndexTopPos == carrouselIndexToStopPos)
            {
                gameClient.Shouter.Shout(LocoSlotsShouter.LSSoundKeys.Slot);
                CarrouselRunning = false;
                ShowSlotObjects(true, null);
                if (OnEndCarrousel != null)
                    OnEndCarrousel(this);
            }
        }
    }

    /// <summary>
    /// Every sprite that has dropped below the bottom line is moved to the top position minus its
    /// overshoot, which keeps the spacing even. For example, with the top at y 5 and the bottom
    /// line at -13, a sprite at -13.2 moves to 4.8. If two sprites wrap in one frame, the higher
    /// index becomes the top index.
    /// </summary>
    private void ReallocateCarrouselObjects ()
    {
        for(int i=0; i<carrouselObjects.Length; ++i)
        {
            float distance = carrouselObjects[i].transform.position.y - carrouselBottomPosition.y;
            if (distance < 0)
            {
                Vector3 position = carrouselTopPosition;
                position.y = position.y + distance;
                carrouselObjects[i].transform.position = position;

                carrouselIndexTopPos = i;
            }
        }
    }

    /// <summary>
    /// Stores the ids and sets the slot sprites only when original has at least three entries;
    /// otherwise it changes nothing and returns 0. It returns how many rows differ, so original
    /// {2,5,5} against result {2,0,5} gives 1. A row with a positive stuck count shows stickyWild
    /// plus that count instead of its symbol. The expandible overlay is hidden in every case.
    /// </summary>
    public int UpdateObjects(byte[] original, byte[] result, int[] stuckSpins)
    {
        int diffObjectsOrResult = 0;
        if (original.Length >= slotObjects.Length)
        {
            CurrentObjectIds = original;
            ResultObjectIds = result;

            for(int i=0; i<slotObjects.Length; ++i)
            {
                if (original[i] != result[i]) diffObjectsOrResult++;

                if (stuckSpins != null && stuckSpins[i] > 0)
                    slotObjects[i].SetSprite("stickyWild" + stuckSpins[i]);
                else
                    slotObjects[i].SetSprite("slot" + original[i]);
            }
        }

        objectExpandible.gameObject.SetActive(false);

        return diffObjectsOrResult;
    }

    /// <summary>
    /// Each row whose current id differs from its result waits 0.3 s, turns edge-on to 90 degrees
    /// around Y in 0.2 s, swaps to the result sprite while it is edge-on, then turns back. Rows
    /// that match are left alone.
    /// </summary>
    public void ShowFinalResults()
    {
        for (int i=0; i<slotObjects.Length; ++i)
        {
            byte destinyId = ResultObjectIds[i];
            if (CurrentObjectIds[i] != destinyId)
            {
                tk2dSprite slot = slotObjects[i];
                var waitAction = new NodeActionDelay(0.3f);
                var show1Action = new NodeActionRotateToQuat(0.2f, Quaternion.Euler(0, 90, 0), false, false, new Interpolator.BounceOut());
                // slot and destinyId are loop locals, so each closure sets the sprite for its own
                // row.
                var changeImageAction = new NodeActionInvoke(() => { slot.SetSprite("slot" + destinyId); });
                var show2Action = new NodeActionRotateToQuat(0.2f, Quaternion.Euler(0, 0, 0), false, false, new Interpolator.BounceIn());
                slot.GetComponent<Node>().RunAction(new NodeActionSequence(waitAction, show1Action, changeImageAction, show2Action));
            }
        }
    }

    /// <summary>
    /// Rows whose stuck count is above 1 stay visible as sticky wilds while the others give way to
    /// the carrousel.
    /// </summary>
    public void RunCarrousel(int[] stuckSpins)
    {
        carrouselStop = false;
        CarrouselRunning = true;

        ShowSlotObjects(false, stuckSpins);
    }

    /// <summary>
    /// The target lies 3 + column wraps past the current top index, wrapped once into range; for
    /// example, top 5 and column 0 give 2, and top 1 and column 1 give -3 + 12 = 9. With the first
    /// sprite at the top and the last at the bottom, as the wrap positions assume, each wrap lowers
    /// the top index by one, so later columns spin longer. The three CurrentObjectIds then go into
    /// the sprites at top + 3 - column through top + 5 - column, modulo 12; with top 5 and column 0
    /// these are 8, 9 and 10.
    /// </summary>
    public void StopCarrousel(int column)
    {
        carrouselStop = true;
        carrouselIndexToStopPos = carrouselIndexTopPos - 3 - column;
        if (carrouselIndexToStopPos < 0) carrouselIndexToStopPos = carrouselObjects.Length + carrouselIndexToStopPos;

        int index = carrouselIndexTopPos + 2 - column;
        if (index < 0) index += carrouselObjects.Length;
        for(int i=0; i<3; ++i)
        {
            index++;
            if (index >= carrouselObjects.Length) index -= carrouselObjects.Length;
            // If the index is out of range or there are fewer than three ids, the row is logged
            // and skipped.
            if (carrouselObjects.Length <= index || CurrentObjectIds.Length <= i)
            {
                Debug.LogError("TAMAÑO MALO: " + carrouselObjects.Length + ", " + index + ";    " + CurrentObjectIds.Length + ", " + i);
            }
            else
                ModifyCarrouselObject(carrouselObjects[index], CurrentObjectIds[i]);
        }
    }

    /// <summary>
    /// show true reveals the slot sprites and hides the carrousel, and false does the reverse. A
    /// row with a stuck count above 1 is never hidden; on hide it shows stickyWild with the count
    /// minus one. Price labels and the expandible overlay are reset on every call.
    /// </summary>
    private void ShowSlotObjects(bool show, int[] stuckSpins)
    {
        for (int i=0; i<slotObjects.Length; ++i)
        {
            if (stuckSpins != null && stuckSpins[i] > 1)
            {
                if (!show)
                    slotObjects[i].SetSprite("stickyWild" + (stuckSpins[i]-1));
            }
            else
                slotObjects[i].gameObject.SetActive(show);
            slotObjectsValue[i].SetActive(false);
        }

        for (int i=0; i<carrouselObjects.Length; ++i)
        {
            carrouselObjects[i].gameObject.SetActive(!show);
        }

        objectExpandible.ResetMask();
        objectExpandible.StopAllActions();
        objectExpandible.gameObject.SetActive(false);
    }

    private void ModifyCarrouselObject(tk2dSprite carrouselObject, int value)
    {
        carrouselObject.SetSprite("slot" + value);
    }

    /// <summary>
    /// Each row shown keeps full alpha and the others drop to 0.3. While the overlay is active, one
    /// alpha for the whole overlay is used instead: full if any row is shown. Animations play only
    /// when selectedRow is not -1; its value is not otherwise used.
    /// </summary>
    public void ShowSlotObjects(bool show1, bool show2, bool show3, int selectedRow = -1, string extraParams = null)
    {
        if (objectExpandible.gameObject.activeSelf)
            objectExpandible.SetAlpha((show1 || show2 || show3) ? 1.0f : 0.3f);
        else
        {
            slotObjects[0].color = slotObjects[0].color.ColorWithAlpha(show1 ? 1.0f : 0.3f);
            slotObjects[1].color = slotObjects[1].color.ColorWithAlpha(show2 ? 1.0f : 0.3f);
            slotObjects[2].color = slotObjects[2].color.ColorWithAlpha(show3 ? 1.0f : 0.3f);

            PlaySlotFX(show1 && selectedRow != -1, 0, extraParams);
            PlaySlotFX(show2 && selectedRow != -1, 1, extraParams);
            PlaySlotFX(show3 && selectedRow != -1, 2, extraParams);
        }
    }

    public void ShowObjectPrice(int objectPos, float value)
    {
        slotObjectsValue[objectPos].text = value.ToString();
        slotObjectsValue[objectPos].SetActive(true);
    }

    public void ResetObjectPrices()
    {
        for (int i=0; i<slotObjectsValue.Length; ++i)
        {
            slotObjectsValue[i].SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing for an index out of range or a row without a player.
    /// </summary>
    public void PlaySlotFX(bool play, int index, string extraParams = null)
    {
        if (slotPlayers != null && index >= 0 && index < slotPlayers.Length && slotPlayers[index] != null)
        {
            if (play)
            {
                // string.Format writes a null extraParams as empty, so id 4 with no extra gives
                // "Slot4".
                var animKey = string.Format("Slot{0}{1}", ResultObjectIds[index], extraParams);
                // playStarted is true only if the key was not already playing and PlayAnimation
                // reports success, so a running animation does not restart its sound.
                var playStarted = !slotPlayers[index].IsPlaying(animKey);
                playStarted &= slotPlayers[index].PlayAnimation(animKey);

                if (spinMachine.CheckSymbolSoundState(animKey))
                {
                    if (playStarted)
                    {
                        spinMachine.SetSymbolSoundState(animKey, true);
                        spinMachine.SetSymbolCurrentFrame(animKey, true);

                        PlaySlotShout(index);
                    }
                }
            }
            else
            {
                // Clears the spin machine's sound state for the current key first; the loop is
                // stopped only if CheckSymbolSoundState still returns true afterwards.
                if (!string.IsNullOrEmpty(slotPlayers[index].CurrentAnimationKey))
                {
                    spinMachine.SetSymbolSoundState(slotPlayers[index].CurrentAnimationKey, false);
                    if (spinMachine.CheckSymbolSoundState(slotPlayers[index].CurrentAnimationKey))
                    {
                        StopSlotShout(index);
                    }
                }
                slotPlayers[index].StopAnimation(false);
            }
        }
    }

    /// <summary>
    /// Counts on Slot0 to Slot11 being consecutive enum values; result id 3 maps to Slot0 + 3.
    /// </summary>
    LocoSlotsShouter.LSSoundKeys GetSlotKey(int index)
    {
        return LocoSlotsShouter.LSSoundKeys.Slot0 + ResultObjectIds[index];
    }

    void PlaySlotShout(int index)
    {
        var key = GetSlotKey(index);
        // Ids past Slot11 have no loop sound and only log a warning.
        if (key <= LocoSlotsShouter.LSSoundKeys.Slot11)
        {
            // Stops this key's loop before starting it again.
            gameClient.Shouter.StopShoutLoop(key, false, .25f);

            var soundPlayed = gameClient.Shouter.ShoutLoop(key);
            if (soundPlayed)
            {
                // Once a symbol loop starts, the shared wheel sound is stopped.
                LocoSlotsShouter.StopShoutWheelStatic();
            }
        }
        else
        {
            Debug.LogWarning(string.Format("Slot{0} does not have a shouter key!", ResultObjectIds[index]));
        }
    }

    void StopSlotShout(int index)
    {
        var key = GetSlotKey(index);
        if (key <= LocoSlotsShouter.LSSoundKeys.Slot11)
        {
            var source = gameClient.Shouter.GetActiveShoutLoop(key);
            if (source != null && source.Audio.isPlayingSafe())
            {
                // The second argument is true when less than 90% of the clip has played, and the
                // third is the time left in the clip: a 2 s clip at 0.5 gives true and 1 s.
                var current = source.Audio.NormalizedTime();
                gameClient.Shouter.StopShoutLoop(key, current < .9f, (1f - current) * source.Audio.clip.length);
            }
        }
    }

    /// <summary>
    /// Needs ResultObjectIds to be set.
    /// </summary>
    public void StopSlotShoutAll()
    {
        for (int i = 0; i < ResultObjectIds.Length; i++)
        {
            StopSlotShout(i);
        }
    }

    /// <summary>
    /// A coroutine that runs only when expanding wilds are enabled or forced. It moves the overlay
    /// to one row spacing up from the third slot while the mask expands for the same TimeExpand. It
    /// waits for the expansion, then hides all three slot sprites beneath.
    /// </summary>
    public IEnumerator ShowExpandibleObject(bool force = false)
    {
        if (hasObjectExpandible || force)
        {
            objectExpandible.gameObject.SetActive(true);

            Vector2 destinyPosition = slotObjects[2].transform.position;
            destinyPosition.y += distanceSlotObjects;
            objectExpandible.StopAllActions();
            objectExpandible.RunAction(new NodeActionMoveTo(objectExpandible.TimeExpand, destinyPosition, true, null));
            yield return StartCoroutine(objectExpandible.ExpandObject());

            for(int i=0; i<slotObjects.Length; ++i)
            {
                slotObjects[i].gameObject.SetActive(false);
            }
        }

        yield return null;
    }

    /// <summary>
    /// Places the overlay one row spacing below the first row whose result symbol is Wild when
    /// expanding down, or above it when expanding up, and returns true. It only sets the position
    /// and does not activate the overlay. It returns false when there is no wild or the feature is
    /// off and not forced.
    /// </summary>
    public bool AssignExpandibleObject(bool force = false)
    {
        if (hasObjectExpandible || force)
        {
            for (int i=0; i<slotObjects.Length; ++i)
            {
                if (slotMachine.SlotObjects[ResultObjectIds[i]].Type == SlotObjectType.Wild)
                {
                    Vector3 expandiblePosition = slotObjects[i].transform.position;
                    expandiblePosition.y += (objectExpandible.IsExpandibleDown ? -1 : 1) * distanceSlotObjects;
                    objectExpandible.transform.position = expandiblePosition;
                    return true;
                }
            }
        }

        return false;
    }

    public float GetTimeExpand()
    {
        return objectExpandible.TimeExpand;
    }
}
