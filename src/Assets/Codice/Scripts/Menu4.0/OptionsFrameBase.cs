/*
 * Base for an options frame: EnableFrame shows or hides its highlight and can move EventSystem
 * selection to DefaultSelection; InitializeValue is an empty hook for subclasses.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OptionsFrameBase : MonoBehaviour
{
	public GameObject FrameHighlight;
	public GameObject DefaultSelection;

	public virtual void EnableFrame(bool Enable, bool Select)
	{
		if (FrameHighlight != null)
		{
			FrameHighlight.SetActive(Enable);
		}

		if (Select && DefaultSelection != null)
		{
			EventSystem.current.SetSelectedGameObject(DefaultSelection);
		}
	}

	public virtual void InitializeValue()
	{
	}
}
