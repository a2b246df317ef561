using System;

namespace TaldaRio
{
	/// <summary>
	/// Enum representing different types of <see cref="GameController"/> disconnection behavior.
	/// </summary>
	[Flags]
	public enum DisconnectionFlag : byte
	{
		/// <summary>
		/// Byte-backed flags that combine with |. For example, GoToLogin | ClearToken is 3.
		/// </summary>
		None = 0,
		GoToLogin = (1 << 0),
		ClearToken = (1 << 1),
		SfsOnly = (1 << 2)
	}
}
