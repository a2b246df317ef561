using UnityEngine;

namespace TaldaRio
{
	/// <summary>Puts every renderer of its object and descendants on the sorting layer LayerName.</summary>
	public class SortingLayer : MonoBehaviour
	{
		public string LayerName = "Default";

		private void Awake()
		{
			foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
			{
				renderer.sortingLayerName = LayerName;
			}
		}
	}
}
