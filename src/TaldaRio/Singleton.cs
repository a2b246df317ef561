using UnityEngine;

namespace TaldaRio
{
	/// <summary>The live instance of T, else one found in the scene, else (when F allows) one spawned.</summary>
	public class Singleton<T, F> : MonoBehaviour where T : MonoBehaviour where F : SingletonNoFeatures, new()
	{
		private static T instance;
		private static readonly F features = new F();

		public static T Instance { get { return GetInstance(); } }

		public static T GetInstance()
		{
			if (instance) return instance;
			instance = FindObjectOfType<T>();
			if (!instance && features.Spawn)
			{
				GameObject host = features.Reuse ? GameObject.Find("Singletons") : null;
				if (!host) host = new GameObject(features.Reuse ? "Singletons" : typeof(T).Name);
				instance = host.AddComponent<T>();
			}
			return instance;
		}

		protected virtual void Awake()
		{
			if (!instance) instance = this as T;
		}
	}
}
