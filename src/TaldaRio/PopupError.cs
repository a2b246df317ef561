namespace TaldaRio
{
	/// <summary>Error / feedback popup: the title comes from the locale key "PopupError.&lt;type&gt;".</summary>
	public class PopupError : Popup
	{
		public enum FeedbackType
		{
			Info,
			Warning,
			Error
		}

		public FeedbackType Type { get; private set; }

		public void Init(string message, FeedbackType type)
		{
			Type = type;
			tk2dTextMesh labelMessage = GetChildLabel("LabelMessage");
			if (labelMessage) labelMessage.text = message;
			tk2dTextMesh labelTitle = GetChildLabel("LabelTitle");
			if (labelTitle) labelTitle.text = Locales.Instance.Get("PopupError." + type);
		}
	}
}
