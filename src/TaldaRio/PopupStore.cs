using Sfs2X.Entities.Data;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>One BandPrefab row per pack of the currency packs answer (the first payment method is used), under "Bands".</summary>
	public class PopupStore : Popup
	{
		public GameObject BandPrefab;
		public float BandSpacing;

		public virtual void Init(ISFSObject parameters)
		{
			ISFSArray methods = parameters.GetSFSArray("paymentMethods");
			string method = methods.GetUtfString(0);
			ISFSArray packs = parameters.GetSFSArray("packs");

			Transform bands = GetChildTransform("Bands");
			for (int i = 0; i < packs.Size(); i++)
			{
				GameObject band = InstantiateObject(BandPrefab, bands);
				band.name = "Band" + (i + 1);
				band.transform.localPosition = new Vector3(0, -i * BandSpacing, 0);
				band.GetComponent<StoreBandWidget>().Init(method, methods, packs.GetSFSObject(i), i + 1);
			}
		}
	}
}
