/*
 * Seven screen anchors for ad placement: the top and bottom edges, the four corners, and the
 * center.
 */
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }
}
