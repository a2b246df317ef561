/*
 * Singleton with the default features: spawned on a new GameObject when missing.
 */
namespace TaldaRio
{
	public class Singleton<T> : Singleton<T, SingletonNoFeatures> where T : UnityEngine.MonoBehaviour
	{
	}
}
