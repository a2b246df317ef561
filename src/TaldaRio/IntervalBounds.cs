namespace TaldaRio
{
	/// <summary>
	/// Flags to determine if the boundaries are open or closed.
	/// </summary>
	public enum IntervalBounds
	{
		/// <summary>
		/// Boundary is not included in the interval
		/// </summary>
		Open,
		/// <summary>
		/// Boundary is included in the interval
		/// </summary>
		Closed
	}
}
