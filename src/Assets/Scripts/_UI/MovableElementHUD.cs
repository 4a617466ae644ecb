/*
 * Keeps a UI element over a world object. Each LateUpdate projects the target position plus offset
 * through the target's camera into viewport coordinates, then through the UI camera back to world
 * space with z set to 0. Init must be called first: it finds both cameras by layer and deactivates
 * the element, which stays hidden until something activates it.
 */
using UnityEngine;

public class MovableElementHUD : MonoBehaviour 
{
	public Vector3 PositionOffset;
	
	protected Transform mTrans;
		
	protected GameObject Target;
	
	private Camera mGameCam;
	private Camera mUICam;
	private Vector3 mPos;

	private bool mVisible = true;
	private bool IsInitialized = false;
	private bool DisableIfOutOfViewport = false; 
	
	protected virtual void Awake() 
	{
		mTrans = transform; 
	}

	void LateUpdate()
	{
			if (IsInitialized && Target != null && mGameCam != null)
			{
				mPos = mGameCam.WorldToViewportPoint(Target.transform.position + PositionOffset);

				if (DisableIfOutOfViewport)
				{
					// Counts as visible only in front of the camera (z > 0) and strictly inside
					// the 0 to 1 viewport range; SetVisibility is called only when this changes.
					bool Visible = (mPos.z > 0f && mPos.x > 0f && mPos.x < 1f && mPos.y > 0f && mPos.y < 1f);

					if (mVisible != Visible)
					{
						mVisible = Visible;
						SetVisibility(mVisible);
					}

					if (mVisible)
					{
						mPos = mUICam.ViewportToWorldPoint(mPos);
						mPos.z = 0f;
						mTrans.position = mPos;
					}
				}
				else
				{
					mPos = mUICam.ViewportToWorldPoint(mPos);
					mPos.z = 0f;
					mTrans.position = mPos;
				}
			}
	}
	
	public virtual void Init(GameObject MovableElement)
	{
		Init(MovableElement, PositionOffset, true);
	}
	
	public virtual void Init(GameObject Target, Vector3 PositionOffset, bool DisableIfOutOfViewport)
	{
		this.Target = Target;
		this.PositionOffset = PositionOffset;
		this.DisableIfOutOfViewport = DisableIfOutOfViewport;
		
		mGameCam = NGUITools.FindCameraForLayer(Target.layer);
		mUICam = NGUITools.FindCameraForLayer(gameObject.layer);
		
		IsInitialized = true;
		
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Empty hook that subclasses override to show or hide their content.
	/// </summary>
	protected virtual void SetVisibility(bool Visible)
	{                    
	}
}
