namespace TaldaRio
{
	/// <summary>
	/// Interface for all cache pool objects.
	/// </summary>
	public interface ICachePool<T> where T : class
	{
		/// <summary>
		/// Get an instance of the pool.
		/// </summary>
		/// 
		/// <returns></returns>
		T GetInstance();

		/// <summary>
		/// Release the given inbstance to the pool.
		/// </summary>
		/// 
		/// <param name="obj"></param>
		void Release(T obj);
	}
}
