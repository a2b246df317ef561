using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using TaldaRio;
using TaldaRio.Extensions;
using UnityEngine;

/// <summary>
/// The five reels and the win display. SendSpinStop asks the server for a spin while idle and stops
/// the running reels otherwise; the answer stops the reels column by column on its grid, then the
/// winning lines, lit symbols, symbol values and total win show.
/// </summary>
public class WidgetGameSpinMachine : WidgetContainer
{
    public const int NUM_COLUMNS = 5;
    public const int NUM_ROWS = 3;

    public GameObject WidgetLinePrefab;
    /// <summary>Least time the reels run before they may stop, and the pause between columns (halved in turbo).</summary>
    public float MinRunTime = 1.0f;
    public float TimeBetweenColumns = 0.25f;

    /// <summary>Runs after a spin's results show, before the bar returns to spin mode.</summary>
    public delegate IEnumerator SpinShownDelegate(ISFSObject answer, long totalWin);
    public SpinShownDelegate OnSpinShown;

    /// <summary>While set, spins are the server's free spins (no bet).</summary>
    public bool FreeSpinsMode;
    /// <summary>Symbols the next spin asks the server for (admin fake spin); used once.</summary>
    public LocoSlotsCheatManager.FakeSpinDefinition FakeSpin;

    public bool IsSpinning { get; private set; }

    private LocoSlotsGameClient locoSlotsGameClient;
    private WidgetGameBoardColumn[] columns;
    private WidgetGameSpinMachineBottom bottom;
    private SlotMachine slotMachine;
    private Transform linesParent;
    private readonly List<GameObject> lines = new List<GameObject>();
    private readonly Dictionary<string, bool> symbolSoundStates = new Dictionary<string, bool>();

    private ISFSObject answer;
    private bool stopRequested;
    private int[] stuck = new int[NUM_COLUMNS * NUM_ROWS];

    protected override void OnAwake()
    {
        base.OnAwake();

        locoSlotsGameClient = gameClient as LocoSlotsGameClient;
        columns = new WidgetGameBoardColumn[NUM_COLUMNS];
        for (int i = 0; i < NUM_COLUMNS; i++)
        {
            columns[i] = GetChildWidget<WidgetGameBoardColumn>("Column" + (i + 1));
        }
        linesParent = GetChildTransform("Lines");
    }

    public void Init(WidgetGameSpinMachineBottom bottom, SlotMachine slotMachine)
    {
        this.bottom = bottom;
        this.slotMachine = slotMachine;
        foreach (WidgetGameBoardColumn column in columns)
        {
            column.Init(this, slotMachine);
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        foreach (WidgetGameBoardColumn column in columns)
        {
            column.UpdateColumn();
        }
    }

    protected override void OnDie()
    {
        LocoSlotsShouter.StopShoutWheelStatic();
        foreach (WidgetGameBoardColumn column in columns)
        {
            if (column.ResultObjectIds != null) column.StopSlotShoutAll();
        }
        base.OnDie();
    }

    /// <summary>Spins when idle; a second call while the reels run stops them as soon as the grid is known.</summary>
    public IEnumerator SendSpinStop()
    {
        if (IsSpinning)
        {
            stopRequested = true;
            yield break;
        }

        IsSpinning = true;
        stopRequested = false;
        answer = null;
        ClearResults();

        bottom.UpdateBottomBar(false);
        // Only the spin button (to stop) stays usable while the reels run.
        bottom.EnableButtons(true, false);
        for (int c = 0; c < NUM_COLUMNS; c++)
        {
            columns[c].RunCarrousel(ColumnOf(stuck, c));
        }
        gameClient.Shouter.ShoutLoop(LocoSlotsShouter.LSSoundKeys.Wheel);

        SFSArray fakeSpin = FakeSpin != null ? FakeSpin.ToSFSArray() : null;
        FakeSpin = null;
        if (FreeSpinsMode)
        {
            locoSlotsGameClient.RequestSlotSpinScatter(fakeSpin);
        }
        else
        {
            locoSlotsGameClient.RequestSlotSpin((int)bottom.GetLinesValue(), (int)bottom.GetBetValue(), fakeSpin);
        }

        yield return StartCoroutine(RunSpin(Time.time));
    }

    /// <summary>The server's spin answer (slot.spin / slot.spinScatter with a grid, or a refusal).</summary>
    public void OnReceivedSpin(ISFSObject spinAnswer)
    {
        if (answer == null)
        {
            answer = spinAnswer;
        }
    }

    private IEnumerator RunSpin(float startTime)
    {
        while (answer == null)
        {
            yield return null;
        }

        byte[] grid = answer.ContainsKey("grid") ? answer.GetByteArray("grid").Bytes : CurrentGrid();
        int[] newStuck = answer.ContainsKey("stuck") ? answer.GetIntArray("stuck") : new int[NUM_COLUMNS * NUM_ROWS];

        float minRun = bottom.IsCheckBoxTurboSpinChecked() ? MinRunTime * 0.5f : MinRunTime;
        while (!stopRequested && Time.time - startTime < minRun)
        {
            yield return null;
        }

        for (int c = 0; c < NUM_COLUMNS; c++)
        {
            byte[] symbols = ColumnOf(grid, c);
            columns[c].UpdateObjects(symbols, symbols, ColumnOf(newStuck, c));
        }
        stuck = newStuck;

        for (int c = 0; c < NUM_COLUMNS; c++)
        {
            columns[c].StopCarrousel(c);
            if (!stopRequested)
            {
                yield return new WaitForSeconds(bottom.IsCheckBoxTurboSpinChecked() ? TimeBetweenColumns * 0.5f : TimeBetweenColumns);
            }
        }
        foreach (WidgetGameBoardColumn column in columns)
        {
            while (column.CarrouselRunning) yield return null;
        }
        LocoSlotsShouter.StopShoutWheelStatic();

        long totalWin = 0;
        if (answer.ContainsKey("grid"))
        {
            yield return StartCoroutine(ShowResults(grid));
            totalWin = answer.GetLong("win", 0L);
        }
        if (!FreeSpinsMode)
        {
            bottom.UpdateTotalWin(totalWin);
        }

        if (OnSpinShown != null)
        {
            yield return StartCoroutine(OnSpinShown(answer, totalWin));
        }

        IsSpinning = false;
        bottom.UpdateBottomBar(true);
    }

    /// <summary>Expanding wilds, then every winning line with its lit symbols and values.</summary>
    private IEnumerator ShowResults(byte[] grid)
    {
        foreach (int c in answer.GetIntArray("expanded"))
        {
            if (columns[c].AssignExpandibleObject())
            {
                yield return StartCoroutine(columns[c].ShowExpandibleObject());
            }
        }

        List<SpinPrize> prizes = GetPrizes(answer.GetSFSArray("prizes"));
        if (prizes.Count == 0)
        {
            yield break;
        }

        bool[,] lit = new bool[NUM_COLUMNS, NUM_ROWS];
        long[,] values = new long[NUM_COLUMNS, NUM_ROWS];
        long bet = FreeSpinsMode ? new PlayerStatus(answer.GetSFSObject("status")).ScatterBet : bottom.GetBetValue();
        foreach (SpinPrize prize in prizes)
        {
            if (prize.Line >= 0)
            {
                prize.ReplaceObject();
                SlotObject paying = slotMachine.GetSlotObject(prize.Id);
                int price = (int)(paying.Pt[prize.Amount - 1] * bet);
                prize.UpdatePrice(price);

                int[] rows = slotMachine.PayLines[prize.Line];
                for (int c = 0; c < prize.Amount && c < NUM_COLUMNS; c++)
                {
                    lit[c, rows[c]] = true;
                }
                values[0, rows[0]] += price;

                GameObject line = InstantiateObject(WidgetLinePrefab, linesParent);
                lines.Add(line);
                line.GetComponent<WidgetLine>().Init(prize, 0f, false);
            }
            else
            {
                // Scatter, bonus and special prizes light every cell of their symbol.
                for (int i = 0; i < grid.Length; i++)
                {
                    if (grid[i] == prize.Id) lit[i / NUM_ROWS, i % NUM_ROWS] = true;
                }
            }
        }

        for (int c = 0; c < NUM_COLUMNS; c++)
        {
            columns[c].ShowSlotObjects(lit[c, 0], lit[c, 1], lit[c, 2], 0);
            for (int r = 0; r < NUM_ROWS; r++)
            {
                if (values[c, r] > 0) columns[c].ShowObjectPrice(r, values[c, r]);
            }
        }
        yield return null;
    }

    private static List<SpinPrize> GetPrizes(ISFSArray array)
    {
        List<SpinPrize> prizes = new List<SpinPrize>();
        for (int i = 0; array != null && i < array.Count; i++)
        {
            prizes.Add(new SpinPrize(array.GetSFSObject(i)));
        }
        return prizes;
    }

    /// <summary>Hides the last spin's lines, values, effects and symbol sounds.</summary>
    private void ClearResults()
    {
        foreach (GameObject line in lines)
        {
            Destroy(line);
        }
        lines.Clear();
        foreach (WidgetGameBoardColumn column in columns)
        {
            // Lights every symbol again and stops their effects and sounds.
            column.ShowSlotObjects(true, true, true);
            column.ResetObjectPrices();
        }
    }

    /// <summary>The symbols on the reels, column by column (index = column * 3 + row).</summary>
    public byte[] CurrentGrid()
    {
        byte[] grid = new byte[NUM_COLUMNS * NUM_ROWS];
        for (int c = 0; c < NUM_COLUMNS; c++)
        {
            byte[] ids = columns[c].ResultObjectIds ?? columns[c].CurrentObjectIds;
            for (int r = 0; r < NUM_ROWS; r++)
            {
                grid[c * NUM_ROWS + r] = ids[r];
            }
        }
        return grid;
    }

    private static T[] ColumnOf<T>(T[] cells, int column)
    {
        T[] result = new T[NUM_ROWS];
        System.Array.Copy(cells, column * NUM_ROWS, result, 0, NUM_ROWS);
        return result;
    }

    #region Symbol sounds

    /// <summary>True when no sound of this symbol animation is playing yet, so it may start one.</summary>
    public bool CheckSymbolSoundState(string animKey)
    {
        bool playing;
        return !symbolSoundStates.TryGetValue(animKey, out playing) || !playing;
    }

    public void SetSymbolSoundState(string animKey, bool playing)
    {
        symbolSoundStates[animKey] = playing;
    }

    /// <summary>Every copy of the symbol animation on the reels starts again from its first frame, in step.</summary>
    public void SetSymbolCurrentFrame(string animKey, bool restart)
    {
        foreach (AnimationPlayer player in GetComponentsInChildren<AnimationPlayer>())
        {
            if (player.CurrentAnimationKey == animKey && player.CurrentAnimInstance)
            {
                player.CurrentAnimInstance.Play();
            }
        }
    }

    #endregion
}
