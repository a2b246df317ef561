namespace TaldaRio
{
	/// <summary>
	/// Interface for all buttons of a CornerMenu
	/// </summary>
	public interface ICornerMenuButton
	{
		/// <summary>
		/// Method called once when adding the button to the corner menu.
		/// </summary>
		/// <param name="owner"></param>
		void InitForMenu(CornerMenu owner);

		/// <summary>
		/// Method called when the button clicked.
		/// </summary>
		/// <param name="expand"></param>
		void OnCornerMenuExpand(bool expand);
	}
}
