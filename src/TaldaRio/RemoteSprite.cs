using System;
using System.Collections;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Image fetched from the content server and shown by the child "RenderSprite"; "Spinner" shows meanwhile.</summary>
	public class RemoteSprite : MonoBehaviour
	{
		public DownloadController.CacheType CacheType = DownloadController.CacheType.VersionMem;
		public float SpinnerScale = 1;

		private string resource;

		/// <summary>onDone gets whether it was found.</summary>
		public void SetSprite(string resource, Action<bool> onDone = null)
		{
			this.resource = resource;
			StartCoroutine(Load(resource, onDone));
		}

		IEnumerator Load(string requested, Action<bool> onDone)
		{
			Transform spinner = transform.Find("Spinner");
			if (spinner != null)
			{
				spinner.localScale = Vector3.one * SpinnerScale;
				spinner.gameObject.SetActive(true);
			}
			bool found = false;
			yield return GameController.GetInstance().DownloadController.Download(requested, CacheType, (ok, path) => found = ok);
			if (requested != resource)
			{
				// A later SetSprite replaced this request.
				yield break;
			}
			if (spinner != null)
			{
				spinner.gameObject.SetActive(false);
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
					render.sortingOrder = own.sortingOrder + 1;
				}
			}
			Texture2D texture = new Texture2D(1, 1) { name = image };
			render.sprite = Sprite.Create(texture, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		}
	}
}
