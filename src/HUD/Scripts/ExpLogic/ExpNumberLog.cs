/*
 * Shows a HUD label reading "+<n>EXP" when experience is gained. addExp sets the text and a
 * timestamp, and Update hides the label once a second has passed.
 */
using System.Text;

using UnityEngine;

public class ExpNumberLog : MovableElementHUD
{
	public UILabel ExpLabel;

	private float timeAppear;

	private StringBuilder ExpStringBuilder;
	
	protected override void Awake()
	{
		base.Awake();

		ExpStringBuilder = new StringBuilder(14);
	}

	// Update is called once per frame
	void Update ()
	{
		if (gameObject.activeInHierarchy)
		{
			// We disappear 1 sec after
			if (Time.time > (timeAppear + 1.0f))
			{
				gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Shows the exp gained
	/// </summary>
	public void addExp(int exp)
	{
		// A gain of zero neither changes nor shows the label.
		if (exp != 0)
		{	
			// The one builder is cleared and reused on every call.
			ExpStringBuilder.Length = 0;
			ExpStringBuilder.AppendFormat("+{0}EXP", exp);
			
			ExpLabel.text = ExpStringBuilder.ToString();
		
			timeAppear = Time.time;
		
			gameObject.SetActive(true);
		}
	}

	protected override void	SetVisibility( bool Visible )
	{
		ExpLabel.enabled	= Visible;
	}
}
