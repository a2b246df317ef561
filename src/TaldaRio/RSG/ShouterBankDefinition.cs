using System.Collections.Generic;
using UnityEngine;

namespace TaldaRio.RSG
{
	/// <summary>Builds the banks of the keys from the clips under a resources folder (clip "&lt;folder&gt;/&lt;key&gt;").</summary>
	public abstract class ShouterBankDefinition : IShouterBankDefinition
	{
		public abstract List<string> GetKeys();

		public List<ShouterBank> CreateBanks(string clipFolder)
		{
			List<ShouterBank> banks = new List<ShouterBank>();
			foreach (string key in GetKeys())
			{
				AudioClip clip = Resources.Load<AudioClip>(clipFolder + "/" + key);
				banks.Add(new ShouterBank(key, clip != null ? new[] { clip } : new AudioClip[0]));
			}
			return banks;
		}
	}
}
