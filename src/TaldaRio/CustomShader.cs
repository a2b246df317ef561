using System.Collections.Generic;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Named shader parameters, applied to the renderer's material at the end of the frame or at once when asked.</summary>
	public class CustomShader : MonoBehaviour
	{
		public enum ParamType { Color }

		public class CustomParam
		{
			public string Name;
			public ParamType Type;
			public Color ColorVal;
			internal CustomShader Owner;

			public CustomParam(string name, ParamType type, Color value)
			{
				Name = name;
				Type = type;
				ColorVal = value;
			}

			public void SetColorVal(Color value, bool applyNow = false)
			{
				ColorVal = value;
				Owner.dirty = true;
				if (applyNow)
				{
					Owner.ApplyParams();
				}
			}
		}

		public string Shader;

		private readonly List<CustomParam> parameters = new List<CustomParam>();
		private bool dirty;

		public List<CustomParam> Params
		{
			get { return parameters; }
		}

		/// <summary>Adds the parameter, or updates the one of the same name; returns the kept one.</summary>
		public CustomParam SetParam(CustomParam param)
		{
			CustomParam kept = parameters.Find(p => p.Name == param.Name);
			if (kept == null)
			{
				kept = param;
				kept.Owner = this;
				parameters.Add(kept);
			}
			kept.Type = param.Type;
			kept.SetColorVal(param.ColorVal);
			return kept;
		}

		void LateUpdate()
		{
			if (dirty)
			{
				ApplyParams();
			}
		}

		public void ApplyParams()
		{
			dirty = false;
			Renderer r = GetComponent<Renderer>();
			if (r == null)
			{
				return;
			}
			foreach (CustomParam p in parameters)
			{
				r.material.SetColor(p.Name, p.ColorVal);
			}
		}
	}
}
