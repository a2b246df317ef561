/*
 * Shows an expanding wild overlay that is revealed by sliding a mask. Init picks the direction, so
 * only one of MaskDown and MaskUp is active, and sets where that mask ends up. ExpandObject slides
 * the mask over TimeExpand and yields for that time. ResetMask returns the mask to its starting
 * place, and SetAlpha dims the overlay sprite.
 */
using System.Collections;
using UnityEngine;
using TaldaRio;
using TaldaRio.Extensions;

public class WidgetGameSlotObjectExpandible : Node
{
    LocoSlotsGameClient locoSlotsGameClient;
    GameObject maskDown, maskUp;
    Vector2 initialMaskPosition, finalMaskPosition;
    tk2dSprite sprite;

    public bool IsExpandibleDown {get; private set;}
    /// <summary>
    /// Used both for the mask slide and, in the column, for the overlay's own move.
    /// </summary>
    public float TimeExpand = 3.3f;

    protected override void OnAwake()
    {
        base.OnAwake();
        sprite = GetComponent<tk2dSprite>();
        maskDown = GetChildGameObject("MaskDown");
        maskUp = GetChildGameObject("MaskUp");
    }

    public void Init(float distanceSlotObjects, bool isExpandibleUp)
    {
        this.IsExpandibleDown = !isExpandibleUp;

        maskDown.SetActive(IsExpandibleDown);
        maskUp.SetActive(!IsExpandibleDown);

        // The positions are local to the mask's parent, matching how ExpandObject and ResetMask
        // use them.
        initialMaskPosition = IsExpandibleDown ? maskDown.transform.localPosition : maskUp.transform.localPosition;
        // The mask travels two row spacings: with a spacing of 1.5 expanding down, it goes from y
        // to y - 3.0.
        finalMaskPosition = new Vector2(initialMaskPosition.x, initialMaskPosition.y + ((IsExpandibleDown ? -1 : 1) * distanceSlotObjects * 2f));
    }

    public IEnumerator ExpandObject()
    {
        if (IsExpandibleDown)
            maskDown.GetComponent<Node>().RunAction(new NodeActionMoveTo(TimeExpand, finalMaskPosition, false, null));
        else
            maskUp.GetComponent<Node>().RunAction(new NodeActionMoveTo(TimeExpand, finalMaskPosition, false, null));

        // Waits the same fixed time the move was given and does not check the action itself.
        yield return new WaitForSeconds(TimeExpand);
    }

    /// <summary>
    /// Relies on Init having stored initialMaskPosition; it stops the mask's move so it cannot
    /// drift after the reset.
    /// </summary>
    public void ResetMask()
    {
        if (IsExpandibleDown) {
            maskDown.GetComponent<Node>().StopAllActions();
            maskDown.transform.localPosition = initialMaskPosition;
        }
        else {
            maskUp.GetComponent<Node>().StopAllActions();
            maskUp.transform.localPosition = initialMaskPosition;
        }
    }

    /// <summary>
    /// Changes only the overlay sprite's alpha; the masks are not changed.
    /// </summary>
    public void SetAlpha(float alpha)
    {
        sprite.color = sprite.color.ColorWithAlpha(alpha);
    }
}
