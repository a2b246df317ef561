/*
 * Shows one winning pay line by choosing its sprite from the prize's 0-based line index and fading
 * it in. The line then either stays visible or fades out again within the given duration. Prizes
 * with a negative id and scatter prizes draw no line; the object is hidden instead.
 */
using TaldaRio;

using UnityEngine;

public class WidgetLine : WidgetContainer
{
    public int PrizeLine;
    public SpinPrize Prize;

    public void Init(SpinPrize spinPrize, float duration, bool hideLine)
    {
        Prize = spinPrize;

        if (Prize.Id >= 0 && !Prize.Type.Equals(SlotObjectType.Scatter))
        {
            PrizeLine = spinPrize.Line + 1;

            string lineSpriteName = "lineas" + PrizeLine.ToString("D4");
            GetComponent<tk2dSprite>().SetSprite(lineSpriteName);

            if (hideLine)
            {
                NodeActionFadeIn fadeIn = new NodeActionFadeIn(0.1f);
                NodeActionFadeOut fadeOut = new NodeActionFadeOut(0.1f);
                // Fade in 0.1 s, hold for duration − 0.2 s, fade out 0.1 s, so the whole sequence
                // lasts exactly the duration.
                NodeActionDelay delay = new NodeActionDelay(duration - 0.2f);
                RunAction(new NodeActionSequence(fadeIn, delay, fadeOut));
            }
            else
            {
                RunAction(new NodeActionFadeIn(0.1f));
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
