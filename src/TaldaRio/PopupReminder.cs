using System;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Asks before an action: ButtonAccept runs it; a checked CheckBoxDontRemind stores the key so it is not asked again.</summary>
	public class PopupReminder : Popup
	{
		public void Init(string title, string message, string key, Action onAccept)
		{
			GetChildLabel("LabelTitle").text = title;
			GetChildLabel("LabelMessage").text = message;

			GetChildButton("ButtonAccept").OnTouched = (_) =>
			{
				if (GetChildCheckBox("CheckBoxDontRemind").IsChecked())
				{
					PlayerPrefs.SetInt(key, 1);
				}
				Close();
				onAccept();
			};
		}
	}
}
