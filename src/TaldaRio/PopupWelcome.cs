namespace TaldaRio
{
	/// <summary>Welcome popup; its ButtonPlayNow asks the client to play now (which closes it).</summary>
	public class PopupWelcome : Popup
	{
		protected override void OnAwake()
		{
			base.OnAwake();
			Button playNow = GetChildButton("ButtonPlayNow");
			if (playNow) playNow.OnTouched = (_) => gameClient.RequestPlayNow();
		}
	}
}
