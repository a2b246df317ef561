namespace TaldaRio
{
	/// <summary>
	/// Enum representing different types of elections.
	/// </summary>
	public enum ElectionType
	{
		/// <summary>
		/// A winner for each element.
		/// </summary>
		All,
		/// <summary>
		/// Single random winner.
		/// </summary>
		Random,
		/// <summary>
		/// A look one element after another.
		/// </summary>
		Sequence
	}
}
