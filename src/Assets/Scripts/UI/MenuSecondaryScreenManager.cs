/*
 * A panel that shows exactly one of its Elements and opens through the Animator's IsOpen bool,
 * whose hash Awake caches. Awake also zeroes the RectTransform offsets so the panel fills its
 * anchors.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuSecondaryScreenManager : MonoBehaviour
{
	private int IsOpenID;
	public GameObject[] Elements;

	private Animator _Animator;

	public bool IsOpen {
		get { return _Animator.GetBool(IsOpenID); }
		set { _Animator.SetBool(IsOpenID, value); }
	}

	void Awake()
	{
		_Animator = GetComponent<Animator>();

		RectTransform rt = GetComponent<RectTransform> ();
		rt.offsetMin = new Vector2 (0, 0);
		rt.offsetMax = new Vector2 (0, 0);

		IsOpenID = Animator.StringToHash("IsOpen");
	}

	public void SelectElement(int index){
		// Any index outside 0 to Length-1 deactivates every element, yet the panel still opens.
		for (int i = 0; i < Elements.Length; i++) {
			if (i == index)
			{
				Elements [i].SetActive (true);
			}
			else
			{
				Elements [i].SetActive (false);
			}
		}

        IsOpen = true;
	}
}
