/*
 * Shows an experience gain on LabelAmount as "+" followed by the locale-formatted amount.
 */
using TaldaRio;
using TaldaRio.Extensions;

public class PopupExpAddedLocoslots : Popup
{
    public void Init(int amount)
    {
        GetChildLabel("LabelAmount").text = "+" + amount.ToStringLocale();
    }
}
