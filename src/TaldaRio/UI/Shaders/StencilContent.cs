using UnityEngine;

namespace TaldaRio.UI.Shaders
{
	/// <summary>Takes the shader and parameters of the nearest parent CustomShader (the mask) into its own CustomShader.</summary>
	public class StencilContent : MonoBehaviour
	{
		public void RefreshCustomParams()
		{
			CustomShader own = GetComponent<CustomShader>();
			if (own == null)
			{
				own = gameObject.AddComponent<CustomShader>();
			}
			CustomShader mask = null;
			for (Transform p = transform.parent; p != null && mask == null; p = p.parent)
			{
				mask = p.GetComponent<CustomShader>();
			}
			if (mask != null)
			{
				if (string.IsNullOrEmpty(own.Shader))
				{
					own.Shader = mask.Shader;
				}
				foreach (CustomShader.CustomParam p in mask.Params)
				{
					own.SetParam(new CustomShader.CustomParam(p.Name, p.Type, p.ColorVal));
				}
			}
			own.ApplyParams();
		}
	}
}
