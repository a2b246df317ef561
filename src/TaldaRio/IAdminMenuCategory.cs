using UnityEngine;

namespace TaldaRio
{
	/// <summary>
	/// Interface methods for admin menu categories.
	/// </summary>
	public interface IAdminMenuCategory
	{
		/// <summary>
		/// Generally initialize or update all needed objects and icons.
		/// </summary>
		void OnOpen();

		/// <summary>
		/// Hide all needed gui contents.
		/// </summary>
		void OnClose();

		/// <summary>
		/// Get the unity <see cref="GameObject"/> of the  category.
		/// </summary>
		/// 
		/// <returns>The game object for the category.</returns>
		GameObject GetGameObject();
	}
}
