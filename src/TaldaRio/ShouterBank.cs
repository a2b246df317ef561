using System.Collections.Generic;

namespace TaldaRio
{
	/// <summary>
	/// Interface for additional shouter bank definitions.
	/// </summary>
	public interface IShouterBankDefinition
	{
		/// <summary>
		/// Returns a list of string representing all needed shouts.
		/// </summary>
		/// <returns>List of strings for all needed shouts.</returns>
		List<string> GetKeys();
	}

	/// <summary>
	/// Type definition for shouter banks coming from the game asset bundle.
	/// </summary>
	public interface IShouterBankFromBundle
	{
		/// <summary>
		/// Method called when the asset bundle of this shouter bank is destroyed.
		/// </summary>
		void OnBundleDestroyed();
	}
}
