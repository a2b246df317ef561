using TaldaRio;
using TaldaRio.Extensions;
using UnityEngine;

/// <summary>Coins won by a bonus pick: counts up, flies to the total-win label and closes once the time has run.</summary>
public class PopupGameWinCoins : Popup
{
    public void Init(long coins, float time, Vector3 targetPosition)
    {
        tk2dTextMesh label = GetChildLabel("LabelWinCoins");
        LabelAnimatedNumber counter = label.GetOrAddComponent<LabelAnimatedNumber>();
        // The count takes the first half of the time, the flight the last quarter.
        counter.Duration = time * 0.5f;
        counter.SetNextValue(coins);

        RunAction(new NodeActionSequence(
            new NodeActionDelay(time * 0.75f),
            new NodeActionMoveTo(time * 0.25f, targetPosition, true)));
        Invoke("Close", time);
    }

    protected override NodeAction GetIntoTween()
    {
        // No scale-in: the counter is the intro.
        return null;
    }
}
