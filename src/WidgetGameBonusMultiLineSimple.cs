using TaldaRio.Extensions;
using TaldaRio;
using Sfs2X.Entities.Data;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WidgetGameBonusMultiLineSimple : WidgetGameBonus
{
    public GameObject WidgetGameBonusMultiLinesRoom1;
    public GameObject WidgetGameBonusMultiLinesRoom7;
    public GameObject WidgetGameBonusMultiLineSimpleLine;

    List<GameObject> listBonusLines;

    int activeLine;

	protected override void OnAwake()
	{
		base.OnAwake();

        int numLines = GameController.GetGlobalInt(locoSlotsGameClient.GetRoomName() + ".bonus.num_levels", 1);
        listBonusLines = new List<GameObject>();
        GameObject virtualMultiLines;
        // Only room7 has its own layout; every other room uses the room1 layout.
        switch(locoSlotsGameClient.GetRoomName())
        {
            case "room1":
                virtualMultiLines = InstantiateObject(WidgetGameBonusMultiLinesRoom1, this.transform);
                break;
            case "room7":
                virtualMultiLines = InstantiateObject(WidgetGameBonusMultiLinesRoom7, this.transform);
                break;
            default:
                virtualMultiLines = InstantiateObject(WidgetGameBonusMultiLinesRoom1, this.transform);
                break;
        }
        int index = 0;
        foreach (Transform child in virtualMultiLines.transform)
        {
            GameObject bonusLine = InstantiateObject(WidgetGameBonusMultiLineSimpleLine, child);
            listBonusLines.Add(bonusLine);
            index++;
            // Lines stop at numLines or at the layout's child count, whichever comes first:
            // numLines 3 with five anchors gives three lines.
            if (index >= numLines)
            {
                break;
            }
        }
	}

    protected override void OnStart()
    {
        base.OnStart();

        for (int i = 0; i < listBonusLines.Count; i++)
        {
            listBonusLines[i].GetComponent<WidgetGameBonusMultiLineSimpleLine>().Init(i);
        }
    }

    public override void InitBonus(long bet)
    {
        for (int i = 0; i < listBonusLines.Count; i++)
        {
            listBonusLines[i].GetComponent<WidgetGameBonusMultiLineSimpleLine>().ResetLine();
        }

        activeLine = 0;

        base.InitBonus(bet);
    }

    public override void ActivateBonus()
    {
        base.ActivateBonus();

        listBonusLines[activeLine].GetComponent<WidgetGameBonusMultiLineSimpleLine>().Activate(true);
    }

    protected override IEnumerator UpdateResultPrize(BonusGamePrize lastPrize, bool anim = true)
    {
        int prizeLine = lastPrize.PrizesLine.Length == 0 ? 0 : lastPrize.PrizesLine[0];

        if(prizeLine < listBonusLines.Count)
        {
            WidgetGameBonusMultiLineSimpleLine currentLine = listBonusLines[prizeLine].GetComponent<WidgetGameBonusMultiLineSimpleLine>();
            {
                // The options for this line come from the status's custom "optionsPerLine" array,
                // indexed by line.
                ISFSArray prizesLine = bonusStatus.Custom.GetSFSArray("optionsPerLine").GetSFSArray(prizeLine);
                yield return StartCoroutine(currentLine.SetTouched(prizesLine, lastPrize, bonusStatus.Result.WinMultiplier, bet, multiplier));
            }

            // The next line is lit only while the round continues and a further line exists.
            if (!bonusStatus.Result.Finished)
            {
                prizeLine++;
                if (prizeLine < listBonusLines.Count)
                {
                    activeLine = prizeLine;
                    listBonusLines[prizeLine].GetComponent<WidgetGameBonusMultiLineSimpleLine>().Activate(true);
                }
            }       

            // Gain is the new total minus the old one: a total of 500 after 200 shows a 300 popup.
            yield return StartCoroutine(UpdateCoins(bonusStatus.Result.TotalWinCoins, bonusStatus.Result.TotalWinCoins - totalWin, anim));
        }

        yield return StartCoroutine(base.UpdateResultPrize(lastPrize, anim));
    }

    protected override void PlayEndBonusSFX()
    {
        base.PlayEndBonusSFX();
    }
}
