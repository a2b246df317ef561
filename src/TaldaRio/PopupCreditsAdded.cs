using TaldaRio.Extensions;

namespace TaldaRio
{
	/// <summary>LabelAmount is hidden when the amount is not known (0).</summary>
	public class PopupCreditsAdded : Popup
	{
		public void Init(int amount)
		{
			tk2dTextMesh label = GetChildLabel("LabelAmount");
			label.text = amount.ToStringLocale();
			label.gameObject.SetActive(amount > 0);
		}
	}
}
