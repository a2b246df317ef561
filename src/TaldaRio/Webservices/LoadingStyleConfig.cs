namespace TaldaRio.Webservices
{
	/// <summary>A room's "style.loading": a sprite of a collection, or a remote image.</summary>
	public class LoadingStyleConfig : Hashable
	{
		[HashableField("collection")]
		public string CollectionName;
		[HashableField("remote_sprite")]
		public string RemoteSpriteResource;
	}
}
