/*
 * Shows a localized frame title: SetFrameTitleID stores the text ID and fills FrameTitle at once,
 * and LoadMenuTexts fetches it again once an ID exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseTextsManager : MonoBehaviour
{
	[Header("Frame Title")]
	public Text FrameTitle;

	private string _sFrameTitleID;

	public void SetFrameTitleID(string TitleID)
	{
		_sFrameTitleID = TitleID;
		FrameTitle.text = CLocalization.GetText(_sFrameTitleID);
	}

	public virtual void LoadMenuTexts()
	{
		if (FrameTitle != null && _sFrameTitleID != null)
		{
			FrameTitle.text = CLocalization.GetText(_sFrameTitleID);
		}
	}
}
