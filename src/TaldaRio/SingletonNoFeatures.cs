namespace TaldaRio
{
	/// <summary>
	/// Singleton features: the default spawns the instance on a new GameObject when none exists.
	/// </summary>
	public class SingletonNoFeatures
	{
		/// <summary>Whether GetInstance creates the instance when none exists.</summary>
		public virtual bool Spawn { get { return true; } }

		/// <summary>Whether a spawned instance goes on the shared "Singletons" GameObject.</summary>
		public virtual bool Reuse { get { return false; } }
	}
}
