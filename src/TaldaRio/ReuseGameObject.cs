namespace TaldaRio
{
	/// <summary>Singleton features: spawned on the shared "Singletons" GameObject instead of its own.</summary>
	public class ReuseGameObject : SingletonNoFeatures
	{
		public override bool Reuse { get { return true; } }
	}
}
