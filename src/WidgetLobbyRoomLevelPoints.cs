/*
 * Progress widget with three checkpoint sprites and a level counter, driven by the counts of
 * remaining and total levels. Init marks each point green or white from those counts, then sets or
 * hides the counter label. Sprites or labels that are missing are skipped.
 */
using UnityEngine;
using TaldaRio;

public class WidgetLobbyRoomLevelPoints : WidgetContainer
{
    public WidgetLobbyRoomLevelPoints()
    {
    }

    public void Init(int remainingLevels, int totalLevels)
    {
        // Point 1 fills once any level is done, and point 3 once none remain. Point 2 fills with
        // one or fewer remaining when the total exceeds 2, or with none remaining when the total
        // is 2. For example, total 5 with 1 remaining makes points 1 and 2 green and point 3
        // white.
        CheckPoint("1", totalLevels > remainingLevels);
        CheckPoint("2", (totalLevels > 2 && remainingLevels <= 1) || (totalLevels == 2 && !(remainingLevels > 0)));
        CheckPoint("3", remainingLevels <= 0);
        SetLabelLevel(remainingLevels, totalLevels);
    }

    public void CheckPoint(string spritePos, bool check)
    {
        tk2dSprite p = GetChildSprite("WidgetLobbyLevelPoint" + spritePos);
        
        if (p)
        {
            if (check)
            {
                // Checked points turn green (101, 208, 19). Unchecked points are set back to
                // white.
                p.color = new Color32(101, 208, 19, 255);
            }
            else
            {
                p.color = Color.white;
            }
        }
    }

    public void SetLabelLevel(int remainingLevels, int totalLevels)
    {
        tk2dTextMesh label = GetChildLabel("LabelLevels");

        if (label)
        {
            // The counter excludes two levels, so it is hidden when nothing remains or when the
            // total is 2 or less.
            if (remainingLevels <= 0 || totalLevels <= 2)
            {
                label.gameObject.SetActive(false);
            }
            else
            {
                // Example: total 6 with 3 remaining gives 6 - 3 - 2 = 1, shown as 1/4. With 5
                // remaining, the result -1 is clamped to 0.
                int currentLevel = (totalLevels - remainingLevels) - 2;

                if (currentLevel < 0)
                {
                    currentLevel = 0;
                }

                label.text = currentLevel.ToString() + "/" + (totalLevels - 2).ToString();
            }
        }
    }
}
