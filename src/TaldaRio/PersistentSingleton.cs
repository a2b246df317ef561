/*
 * A singleton whose root GameObject is kept across scene loads, whether the instance comes from
 * GetInstance or starts through Awake.
 */
using UnityEngine;

namespace TaldaRio
{
	public class PersistentSingleton<T, F> : Singleton<T, F> where T : MonoBehaviour where F : SingletonNoFeatures, new()
	{
		public static new T Instance { get { return GetInstance(); } }

		public static new T GetInstance()
		{
			T result = Singleton<T, F>.GetInstance();
			if (result) DontDestroyOnLoad(result.transform.root.gameObject);
			return result;
		}

		protected override void Awake()
		{
			base.Awake();
			DontDestroyOnLoad(transform.root.gameObject);
		}
	}
}
