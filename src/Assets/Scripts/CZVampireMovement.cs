/*
 * Drives an idle character through a cycle of animation routines, each a coroutine started through
 * AnimationsPlay. Update waits ten seconds between routines, then picks a random routine from 1 to
 * 10 other than the last one, unless one is already queued. The playingAnim flag is set when a
 * routine starts and cleared when it ends, which keeps Update from starting another in the
 * meantime. The renderer is shown only while a routine runs.
 */
using UnityEngine;
using System.Collections;

public class CZVampireMovement : MonoBehaviour {
	Animation AnimationComponent ;
	/// <summary>
	/// Index queued for the next routine, or -1 when Update should wait and then pick one at
	/// random.
	/// </summary>
	int nextAnimation;
	/// <summary>
	/// Index of the routine that started last; the random pick in Update never repeats it.
	/// </summary>
	int lastAnimation;
	bool playingAnim;
	Renderer vampRenderer;
	/// <summary>
	/// The routines read indices 0 through 7, so this needs at least eight entries.
	/// </summary>
	public Transform [] smokePos;
	public GameObject smoke;
	float currentTime;
	bool first;

	void Awake(){
		this.AnimationComponent = gameObject.transform.GetComponent<Animation>();
		nextAnimation = -1;
		lastAnimation = -1;
		vampRenderer = this.transform.FindChild ("CH_ZVampire_Wii").GetComponent<Renderer>();
	}

	void Start(){
		playingAnim = false;
		currentTime = 10f;
		// Replaces the prefab reference with one inactive scene copy that all routines reuse.
		smoke = (GameObject)Instantiate (smoke);
		smoke.SetActive (false);
		// Starting with index 0 plays Intro right away instead of waiting out the ten seconds.
		AnimationsPlay (0);
	}

	void Update(){
		if(!playingAnim){
			// Counts down only when nothing is queued; a queued index, such as the 0 set by
			// ToSleep, plays on the next idle frame.
			if(currentTime > 0 && nextAnimation == -1){
				currentTime-=Time.deltaTime;
				return;
			}
			if(nextAnimation == -1){
				do{
					// Random.Range with int bounds excludes the maximum, so this yields 1 to 10;
					// after Dance (7), for example, a roll of 7 is redrawn.
					nextAnimation = Random.Range(1,11);
				}while(nextAnimation == lastAnimation);
			}
			// StartCoroutine runs the routine up to its first yield at once, so playingAnim is
			// already true on the next frame.
			AnimationsPlay(nextAnimation);
			currentTime = 10;
		}
	}

	void AnimationsPlay(int nAnimation){
		vampRenderer.enabled = true;
		switch(nAnimation)
		{
		case 0:
			StartCoroutine(Intro());
			break;
		case 1:
			StartCoroutine(HidingBehindTree());
			break;
		case 2:
			StartCoroutine(HidingBehindCross());
			break;
		case 3:
			StartCoroutine(HidingBehindTombstone());
			break;
		case 4:
			StartCoroutine(HeatingHands());
			break;
		case 5:
			StartCoroutine(RestOnFence());
			break;
		case 6:
			StartCoroutine(HangingFromTree());
			break;
		case 7:
			StartCoroutine(Dance());
			break;
		case 8:
			StartCoroutine(GrassNap());
			break;
		case 9:
			StartCoroutine(ToSleep());
			break;
		case 10:
			StartCoroutine(WatchingTrapArm());
			break;
		default:
			ToSleep();
			break;
		}
	}

	/// <summary>
	/// Blends into the clip over 0.2 seconds, then sets wrap mode, speed and start time; with loop
	/// true the clip repeats until Stop is called.
	/// </summary>
	public void playAnimation(string anim, bool loop=false, float speed=1.0f, float fAnimationTime=0 )
	{
		AnimationComponent.CrossFade(anim, 0.20f);
		
		if(loop == true)
		{
			AnimationComponent[anim].wrapMode = WrapMode.Loop;
		}
		else
		{
			AnimationComponent[anim].wrapMode = WrapMode.Once;
		}
		AnimationComponent[anim].speed = speed;
		AnimationComponent[anim].time = fAnimationTime;
	}

	void SetNextAnimation(int next){
		nextAnimation = next;
	}
	void SetLastAnimation(int last){
		lastAnimation = last;
	}
	float getRandomAnimationTime(){
		// The float overload gives any duration from 10 to 20 seconds; it bounds the looping
		// clips, which have no natural end.
		return Random.Range (10f, 20f);
	}

	/// <summary>
	/// Loops PantheonNap, then plays WakingUp once; the first call skips the nap, and later calls
	/// queued by ToSleep nap for 10 to 20 seconds first.
	/// </summary>
	IEnumerator Intro() {
		playingAnim = true;
		SetNextAnimation(-1);
		SetLastAnimation (0);
		playAnimation ("PantheonNap", true);
		if (first) {
			yield return new WaitForSeconds (getRandomAnimationTime ());
		} else {
			first=true;
		}
		playAnimation ("WakingUp");
		yield return new WaitForSeconds(AnimationComponent["WakingUp"].length);
		AnimationComponent.Stop();
		vampRenderer.enabled = false;
		playingAnim = false;
	}

	IEnumerator HidingBehindTree() {
		playingAnim = true;
		SetNextAnimation(-1);
		SetLastAnimation (1);
		playAnimation ("HidingBehindTree");
		yield return new WaitForSeconds(AnimationComponent["HidingBehindTree"].length);
		AnimationComponent.Stop();
		vampRenderer.enabled = false;
		playingAnim = false;
	}
	IEnumerator HidingBehindCross() {
		playingAnim = true;
		SetNextAnimation(-1);
		SetLastAnimation (2);
		playAnimation ("HidingBehindCross");
		yield return new WaitForSeconds(AnimationComponent["HidingBehindCross"].length);
		AnimationComponent.Stop();
		vampRenderer.enabled = false;
		playingAnim = false;
	}
	IEnumerator HidingBehindTombstone() {
		playingAnim = true;
		SetNextAnimation(-1);
		SetLastAnimation (3);
		playAnimation ("HidingBehindTombstone");
		yield return new WaitForSeconds(AnimationComponent["HidingBehindTombstone"].length);
		AnimationComponent.Stop();
		vampRenderer.enabled = false;
		playingAnim = false;
	}
	IEnumerator WatchingTrapArm() {
		playingAnim = true;
		SetNextAnimation(-1);
		SetLastAnimation (10);
		CUtil.playParticles(smoke, smokePos [0].position);
		playAnimation ("WatchingTrapArm", true);
		yield return new WaitForSeconds(getRandomAnimationTime());
		AnimationComponent.Stop();
		CUtil.playParticles(smoke, smokePos [0].position);
		AnimationComponent.Stop();
		vampRenderer.enabled = false;
		playingAnim = false;
	}
	IEnumerator HeatingHands() {
		playingAnim = true;
		SetNextAnimation(-1);
		SetLastAnimation (4);
		CUtil.playParticles(smoke, smokePos [1].position);
		playAnimation ("HeatingHands");
		yield return new WaitForSeconds(AnimationComponent["HeatingHands"].length);
		CUtil.playParticles(smoke, smokePos [1].position);
		AnimationComponent.Stop();
		vampRenderer.enabled = false;
		playingAnim = false;
	}
	/// <summary>
	/// Loops RestOnFence for 10 to 20 seconds, then plays FenceToFlower once; the closing smoke
	/// uses smokePos[3] instead of the opening smokePos[2].
	/// </summary>
	IEnumerator RestOnFence() {
		playingAnim = true;
		SetNextAnimation(-1);
		SetLastAnimation (5);
		CUtil.playParticles(smoke, smokePos [2].position);
		playAnimation ("RestOnFence", true);
		yield return new WaitForSeconds(getRandomAnimationTime());
		playAnimation ("FenceToFlower");
		yield return new WaitForSeconds(AnimationComponent["FenceToFlower"].length);
		CUtil.playParticles(smoke, smokePos [3].position);
		AnimationComponent.Stop();
		vampRenderer.enabled = false;
		playingAnim = false;
	}
	IEnumerator HangingFromTree() {
		playingAnim = true;
		SetNextAnimation(-1);
		SetLastAnimation (6);
		CUtil.playParticles(smoke, smokePos [4].position);
		playAnimation ("HangingFromTree", true);
		yield return new WaitForSeconds(getRandomAnimationTime());
		CUtil.playParticles(smoke, smokePos [4].position);
		AnimationComponent.Stop();
		vampRenderer.enabled = false;
		playingAnim = false;
	}
	IEnumerator Dance() {
		playingAnim = true;
		SetNextAnimation(-1);
		SetLastAnimation (7);
		CUtil.playParticles(smoke, smokePos [5].position);
		playAnimation ("Dance");
		yield return new WaitForSeconds(AnimationComponent["Dance"].length);
		CUtil.playParticles(smoke, smokePos [5].position);
		AnimationComponent.Stop();
		vampRenderer.enabled = false;
		playingAnim = false;
	}
	IEnumerator GrassNap() {
		playingAnim = true;
		SetNextAnimation(-1);
		SetLastAnimation (8);
		CUtil.playParticles(smoke, smokePos [6].position);
		playAnimation ("GrassNap",true);
		yield return new WaitForSeconds(getRandomAnimationTime());
		AnimationComponent.Stop();
		CUtil.playParticles(smoke, smokePos [6].position);
		AnimationComponent.Stop();
		vampRenderer.enabled = false;
		playingAnim = false;
	}
	/// <summary>
	/// Queues index 0, so when this clip ends Update skips the ten-second wait and starts Intro,
	/// which naps before waking.
	/// </summary>
	IEnumerator ToSleep() {
		playingAnim = true;
		SetNextAnimation(0);
		SetLastAnimation (9);
		CUtil.playParticles(smoke, smokePos [7].position);
		playAnimation ("ToSleep");
		yield return new WaitForSeconds(AnimationComponent["ToSleep"].length);
		AnimationComponent.Stop();
		vampRenderer.enabled = false;
		playingAnim = false;
	}
}
