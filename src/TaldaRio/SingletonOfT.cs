namespace TaldaRio
{
	/// <summary>Singleton with the default features.</summary>
	public class Singleton<T> : Singleton<T, SingletonNoFeatures> where T : UnityEngine.MonoBehaviour
	{
	}
}
