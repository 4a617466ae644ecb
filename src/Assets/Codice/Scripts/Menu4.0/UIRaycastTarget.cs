using UnityEngine;
using UnityEngine.UI;

//Custom script when there's an Image component
//But we want to disable the Renderable property
public class UIRaycastTarget : Graphic
{
	[SerializeField]
	private bool Renderable;

	/// <summary>
	/// Skipping Rebuild leaves geometry and material unbuilt when Renderable is off. The Graphic
	/// still exists for UI raycasts.
	/// </summary>
	public override void Rebuild(CanvasUpdate update)
	{
		if (Renderable)
			base.Rebuild (update);
	}

}
