/*
 * Fills one paytable row: a tiled backdrop, the sprite "symbol" + id, and four prices taken from
 * the end of the symbol's Pt array, with the last entry going to label 1. A price type whose
 * payout is zero or less is hidden. Pt must have at least four entries.
 */
using TaldaRio;

using UnityEngine;

public class WidgetPaytableInfoSymbol : Node
{
    public void Init(tk2dSpriteCollectionData collection, SlotObject slotObject, int id, Color primaryColor, Color secondaryColor)
    {
        GetComponent<tk2dBaseSprite>().SetSprite(collection, "backTiled");
        GetChildSprite("SpriteSymbol").SetSprite(collection, "symbol" + id);

        int[] items = slotObject.Pt;

        for (int i = 1; i < 5; i++)
        {
            tk2dTextMesh labelType = GetChildLabel("LabelPriceObject" + i);
            tk2dTextMesh labelValue = GetChildLabel("LabelPriceValueObject" + i);

            labelType.color = primaryColor;
            labelValue.color = secondaryColor;

            labelType.gameObject.SetActive(items[items.Length - i] > 0);
            labelValue.text = items[items.Length - i].ToString();
        }
    }
}
