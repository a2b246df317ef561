namespace TaldaRio
{
	/// <summary>
	/// Interface for all unity types which can generate a copy from itself.
	/// </summary>
	public interface ICopyable<T>
	{
		/// <summary>
		/// Generate a copy of the current object instance.
		/// </summary>
		/// <returns></returns>
		T GenerateCopy();
	}
}
