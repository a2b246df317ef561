namespace TaldaRio
{
	/// <summary>The title comes from the locale key "PopupError.&lt;type&gt;".</summary>
	public class PopupError : Popup
	{
		public enum FeedbackType
		{
			Error
		}

		public void Init(string message, FeedbackType type)
		{
			tk2dTextMesh labelMessage = GetChildLabel("LabelMessage");
			if (labelMessage) labelMessage.text = message;
			tk2dTextMesh labelTitle = GetChildLabel("LabelTitle");
			if (labelTitle) labelTitle.text = Locales.Instance.Get("PopupError." + type);
		}
	}
}
