namespace TaldaRio
{
	/// <summary>Singleton features: spawned on the shared "Singletons" GameObject.</summary>
	public class ReuseGameObject : SingletonNoFeatures
	{
		public override bool Reuse { get { return true; } }
	}
}
