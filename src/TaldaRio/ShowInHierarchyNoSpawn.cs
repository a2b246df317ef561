namespace TaldaRio
{
	/// <summary>Singleton features: the instance is placed by the host; never spawned.</summary>
	public class ShowInHierarchyNoSpawn : SingletonNoFeatures
	{
		public override bool Spawn { get { return false; } }
	}
}
