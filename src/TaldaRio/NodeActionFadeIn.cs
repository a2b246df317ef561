/*
 * Tweens the alpha of every tk2d sprite, tk2d text mesh and SpriteRenderer found under the subject
 * when the action starts. Each goes from its own starting alpha to a target alpha, which is 1
 * here; subclasses choose the target through the protected constructor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Fades the alpha of every sprite, text mesh and sprite renderer under the subject to 1.</summary>
	public class NodeActionFadeIn : NodeAction
	{
		private readonly float alpha;
		private readonly List<Component> parts = new List<Component>();
		private readonly List<float> starts = new List<float>();

		public NodeActionFadeIn(float time) : this(time, 1)
		{
		}

		protected NodeActionFadeIn(float time, float alpha) : base(time)
		{
			this.alpha = alpha;
		}

		public override void Start(Node target)
		{
			base.Start(target);
			parts.Clear();
			starts.Clear();
			// Collected once at Start, so children added later keep their alpha.
			parts.AddRange(Subject.GetComponentsInChildren<tk2dBaseSprite>());
			parts.AddRange(Subject.GetComponentsInChildren<tk2dTextMesh>());
			parts.AddRange(Subject.GetComponentsInChildren<SpriteRenderer>());
			foreach (Component part in parts)
			{
				// starts is parallel to parts by index.
				starts.Add(GetColor(part).a);
			}
		}

		protected override void Apply(float k)
		{
			for (int i = 0; i < parts.Count; i++)
			{
				// Parts destroyed during the fade are skipped.
				if (parts[i])
				{
					Color c = GetColor(parts[i]);
					// A start of 0.2 with target 1 at k 0.5 gives 0.6.
					c.a = starts[i] + (alpha - starts[i]) * k;
					SetColor(parts[i], c);
				}
			}
		}

		static Color GetColor(Component part)
		{
			if (part is tk2dBaseSprite sprite) return sprite.color;
			if (part is tk2dTextMesh text) return text.color;
			// Anything not matched above is a SpriteRenderer, the only other kind Start collects.
			return ((SpriteRenderer)part).color;
		}

		static void SetColor(Component part, Color c)
		{
			if (part is tk2dBaseSprite sprite) sprite.color = c;
			else if (part is tk2dTextMesh text) text.color = c;
			else ((SpriteRenderer)part).color = c;
		}
	}
}
