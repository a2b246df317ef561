/*
 * Shows a player's picture on a child named AvatarImage, which is created if missing and reused
 * otherwise. The child is scaled, placed and given a sorting layer, and RemoteSprite then loads
 * the picture from the avatar path for the id. Once it is found, every sprite under the image is
 * made transparent and faded in over fadeTime.
 */
using TaldaRio;
using TaldaRio.Extensions;
using UnityEngine;

/// <summary>A player's picture (remote sprite of the talsavik id) on the child "AvatarImage", faded in when it arrives.</summary>
public class Avatar : Node
{
    /// <summary>
    /// {0} is filled with the talsavik id.
    /// </summary>
    public const string IMAGE_RESOURCE = "graphicsResources/mobile/avatars/{0}";

    public void InitImage(long talsavikId, float scaleX, float scaleY, float fadeTime, Vector3 offset, string sortingLayer, int sortingOrder)
    {
        GameObject image = GetChildGameObject("AvatarImage");
        // Reusing an existing child keeps repeated calls from stacking images.
        if (!image)
        {
            image = new GameObject("AvatarImage");
            image.transform.SetParent(transform, false);
        }
        image.transform.localScale = new Vector3(scaleX, scaleY, 1f);
        image.transform.localPosition = offset;

        SpriteRenderer render = image.GetOrAddComponent<SpriteRenderer>();
        render.sortingLayerName = sortingLayer;
        render.sortingOrder = sortingOrder;

        // If the picture is not found or fadeTime is zero, no fade runs and the sprite keeps its
        // current alpha.
        image.GetOrAddComponent<RemoteSprite>().SetSprite(string.Format(IMAGE_RESOURCE, talsavikId), (found) =>
        {
            if (found && fadeTime > 0f)
            {
                foreach (SpriteRenderer part in image.GetComponentsInChildren<SpriteRenderer>())
                {
                    part.color = part.color.ColorWithAlpha(0f);
                }
                RunAction(new NodeActionFadeIn(fadeTime), image.transform);
            }
        });
    }
}
