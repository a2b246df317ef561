using TaldaRio;

namespace TaldaRio.Webservices
{
	/// <summary>
	/// How a room's loading screen looks (the room's "style.loading"): a sprite of a collection, or a
	/// remote image fetched from the content server.
	/// </summary>
	public class LoadingStyleConfig : Hashable
	{
		[HashableField("collection")]
		public string CollectionName;
		[HashableField("remote_sprite")]
		public string RemoteSpriteResource;
	}
}
