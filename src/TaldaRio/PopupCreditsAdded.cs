namespace TaldaRio
{
	/// <summary>The coins-added popup for credits, with its own view.</summary>
	public class PopupCreditsAdded : PopupCoinsAdded
	{
	}
}
