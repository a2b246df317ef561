/*
 * A lobby scene type whose HasMenuMetroButton answers true unless a subclass overrides it.
 */
namespace TaldaRio
{
	public class LobbyScene : Scene
	{
		protected virtual bool HasMenuMetroButton()
		{
			return true;
		}
	}
}
