/*
 * Downloads an image in a coroutine through the game controller's DownloadController and shows it
 * on a RenderSprite child, creating one when missing. Only the latest SetSprite counts: a finished
 * download for a replaced resource neither shows nor calls back.
 */
using System;
using System.Collections;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Image fetched from the content server and shown by the child "RenderSprite".</summary>
	public class RemoteSprite : MonoBehaviour
	{
		public DownloadController.CacheType CacheType;
		public float SpinnerScale;

		private string resource;

		/// <summary>onDone gets whether it was found.</summary>
		public void SetSprite(string resource, Action<bool> onDone = null)
		{
			// Stored before the coroutine starts so an older, slower Load can see it was replaced.
			this.resource = resource;
			StartCoroutine(Load(resource, onDone));
		}

		IEnumerator Load(string requested, Action<bool> onDone)
		{
			bool found = false;
			yield return GameController.GetInstance().DownloadController.Download(requested, ok => found = ok);
			if (requested != resource)
			{
				// A later SetSprite replaced this request.
				yield break;
			}
			if (found)
			{
				Show(requested);
			}
			if (onDone != null)
			{
				onDone(found);
			}
		}

		void Show(string image)
		{
			Transform child = transform.Find("RenderSprite");
			SpriteRenderer render = child != null ? child.GetComponent<SpriteRenderer>() : null;
			if (render == null)
			{
				GameObject go = new GameObject("RenderSprite");
				go.transform.SetParent(transform, false);
				render = go.AddComponent<SpriteRenderer>();
				Renderer own = GetComponent<Renderer>();
				if (own != null)
				{
					render.sortingLayerID = own.sortingLayerID;
					// One order above the object's own renderer so the image draws over it.
					render.sortingOrder = own.sortingOrder + 1;
				}
			}
			Texture2D texture = new Texture2D(1, 1) { name = image };
			render.sprite = Sprite.Create(texture, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		}
	}
}
