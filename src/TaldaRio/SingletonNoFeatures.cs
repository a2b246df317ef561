namespace TaldaRio
{
	/// <summary>Singleton features: the default spawns the instance on a new GameObject.</summary>
	public class SingletonNoFeatures
	{
		public virtual bool Spawn { get { return true; } }

		public virtual bool Reuse { get { return false; } }
	}
}
