/*
 * Sets a sprite by name on the tk2d sprite beside it, on Awake and whenever SpriteName is
 * assigned; nothing happens when either is missing.
 */
using UnityEngine;

namespace TaldaRio
{
	public class SpriteLoader : MonoBehaviour
	{
		[SerializeField] private string spriteName;

		public string SpriteName
		{
			get { return spriteName; }
			set
			{
				spriteName = value;
				Load();
			}
		}

		void Awake()
		{
			Load();
		}

		void Load()
		{
			tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
			if (sprite != null && !string.IsNullOrEmpty(spriteName))
			{
				sprite.SetSprite(spriteName);
			}
		}
	}
}
