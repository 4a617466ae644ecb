/*
 * Keeps the screen from sleeping and, when IntroAnimationSequence is called, loads nextScene
 * whatever step number it receives.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LogoControl : MonoBehaviour
{
    public bool CompanyLogoOnly;
    public RawImage PublisherMovie;
    public RawImage CompanyLogo;

	public string nextScene;
	
    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public void IntroAnimationSequence(int Step) {
		SceneManager.LoadScene(nextScene);
	}
}
