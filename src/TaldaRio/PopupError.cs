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
			GetChildLabel("LabelMessage").text = message;
			GetChildLabel("LabelTitle").text = Locales.Instance.Get("PopupError." + type);
		}
	}
}
