namespace TaldaRio
{
	/// <summary>Shows its MenuMetroButton only when the game wants one.</summary>
	public class LobbyScene : Scene
	{
		protected override void OnStart()
		{
			base.OnStart();
			UnityEngine.GameObject metro = GetChildGameObject("MenuMetroButton");
			if (metro) metro.SetActive(HasMenuMetroButton());
		}

		protected virtual bool HasMenuMetroButton()
		{
			return true;
		}
	}
}
