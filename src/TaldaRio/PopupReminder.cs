using System;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Asks before an action: ButtonAccept runs it; a checked CheckBoxDontRemind stores the key so it is not asked again.</summary>
	public class PopupReminder : Popup
	{
		public void Init(string title, string message, string key, Action onAccept, Action onCancel)
		{
			tk2dTextMesh labelTitle = GetChildLabel("LabelTitle");
			if (labelTitle) labelTitle.text = title ?? string.Empty;
			tk2dTextMesh labelMessage = GetChildLabel("LabelMessage");
			if (labelMessage) labelMessage.text = message;

			GetChildButton("ButtonAccept").OnTouched = (_) =>
			{
				CheckBox dontRemind = GetChildCheckBox("CheckBoxDontRemind");
				if (dontRemind && dontRemind.IsChecked())
				{
					PlayerPrefs.SetInt(key, 1);
				}
				Close();
				onAccept();
			};
			GetChildButton(BUTTON_CLOSE).OnTouched = (_) =>
			{
				Close();
				if (onCancel != null) onCancel();
			};
		}
	}
}
