using TaldaRio;
using TaldaRio.Extensions;

/// <summary>Experience points credited: LabelAmount shows them.</summary>
public class PopupExpAddedLocoslots : Popup
{
    public void Init(int amount)
    {
        GetChildLabel("LabelAmount").text = "+" + amount.ToStringLocale();
    }
}
