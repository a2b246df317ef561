using System;
namespace TaldaRio
{
	/// <summary>
	/// Enum for item scopes.
	/// </summary>
	public enum ItemScope
	{
		/// <summary>
		/// The values are explicit, 0 to 2. Global is the default value.
		/// </summary>
		Global = 0,
		Lobby = 1,
		Game = 2
	}
}
