namespace TaldaRio
{
	public class PopupLoading : Popup
	{
		public void SetText(string message, string title)
		{
			tk2dTextMesh labelMessage = GetChildLabel("LabelMessage");
			if (labelMessage) labelMessage.text = message ?? string.Empty;
			tk2dTextMesh labelTitle = GetChildLabel("LabelTitle");
			if (labelTitle) labelTitle.text = title ?? string.Empty;
		}
	}
}
