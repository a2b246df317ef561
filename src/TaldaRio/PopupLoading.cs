/*
 * A popup whose SetText fills its message and title labels.
 */
namespace TaldaRio
{
	public class PopupLoading : Popup
	{
		public void SetText(string message, string title)
		{
			GetChildLabel("LabelMessage").text = message;
			GetChildLabel("LabelTitle").text = title;
		}
	}
}
