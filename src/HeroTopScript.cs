/*
 * Keeps the upper body's animation state so movement requests don't cut into an action: Fire, Bomb
 * and Knife set the state and trigger their clip, Update returns the state to None once the clip
 * has played far enough, and until then Ide, Run, SitIde and LookUp are ignored.
 */
using UnityEngine;

public class HeroTopScript : MonoBehaviour {
	public HeroTopState state;
	Animator animator;

	// Use this for initialization
	void Start () {
		state = HeroTopState.Ide;
		animator = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		// A dead body stays hidden and unchanged until Reset.
		if (state == HeroTopState.Die) {
			return;
		}
		AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo (0);
		if (stateInfo.IsName ("TopFire")) {
			// normalizedTime counts clip loops, so 2 means the fire clip has played twice; bombs
			// end after one loop and the knife after 1.7.
			if (stateInfo.normalizedTime > 2) {
				state = HeroTopState.None;
			}
		}
		if (stateInfo.IsName ("TopSitFire")) {
			if (stateInfo.normalizedTime > 2) {
				state = HeroTopState.None;
			}
		}
		if (stateInfo.IsName ("TopLookUpFire")) {
			if (stateInfo.normalizedTime > 2) {
				// An upward shot returns to LookUp, so the lookup trigger is not fired again while
				// the stick stays up.
				state = HeroTopState.LookUp;
			}
		}
		if (stateInfo.IsName ("TopBomb")) {
			if (stateInfo.normalizedTime > 1) {
				state = HeroTopState.None;
			}
		}
		if (stateInfo.IsName ("TopSitBomb")) {
			if (stateInfo.normalizedTime > 1) {
				state = HeroTopState.None;
			}
		}
		if (stateInfo.IsName ("TopKnife")) {
			if (stateInfo.normalizedTime > 1.7F) {
				state = HeroTopState.None;
			}
		}
	}

	public void Ide()
	{
		// Also skips re-triggering when already idle, so the animator is not restarted every
		// frame.
		if (state != HeroTopState.Ide && state != HeroTopState.Fire && state != HeroTopState.Bomb
			&& state != HeroTopState.Knife) {
			animator.SetTrigger ("ide");
			state = HeroTopState.Ide;
		}
	}

	public void Run()
	{
		if (state != HeroTopState.Run && state != HeroTopState.Fire && state != HeroTopState.Bomb
			&& state != HeroTopState.Knife) {
			animator.SetTrigger ("run");
			state = HeroTopState.Run;
		}
	}
	public void Jump()
	{
		animator.SetTrigger ("ide");
		state = HeroTopState.Jump;
	}
	public void SitIde()
	{
		if (state != HeroTopState.SitIde && state != HeroTopState.Fire && state != HeroTopState.Bomb
			&& state != HeroTopState.Knife) {
			animator.SetTrigger ("sit_ide");
			state = HeroTopState.SitIde;
		}
	}
	public void LookUp()
	{
		if (state != HeroTopState.LookUp && state != HeroTopState.Fire && state != HeroTopState.Bomb
			&& state != HeroTopState.Knife) {
			animator.SetTrigger ("lookup");
			state = HeroTopState.LookUp;
		}
	}
	public void Fire(HeroTopState stage)
	{
		if (stage == HeroTopState.LookUp) {
			animator.SetTrigger ("lookup_fire");
			state = HeroTopState.Fire;
		} else if (stage == HeroTopState.SitIde) {
			animator.SetTrigger ("sit_fire");
			state = HeroTopState.Fire;
		} else {
			animator.SetTrigger ("fire");
			state = HeroTopState.Fire;
		}
	}
	public void Bomb(bool sit)
	{
		if (sit) {
			animator.SetTrigger ("sit_bomb");
			state = HeroTopState.Bomb;
		} else {
			animator.SetTrigger ("bomb");
			state = HeroTopState.Bomb;
		}
	}

	public void Knife()
	{
		animator.SetTrigger ("knife");
		state = HeroTopState.Knife;
	}
	bool AnimatorIsPlaying(){
		return animator.GetCurrentAnimatorStateInfo(0).length > animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
	}

	public void Die()
	{
		state = HeroTopState.Die;
		GetComponent<SpriteRenderer> ().enabled = false;
	}
	public void Reset()
	{
		// Jump as the state lets the next Ide, Run, SitIde or LookUp call trigger its clip.
		state = HeroTopState.Jump;
		animator.SetTrigger ("ide");
		GetComponent<SpriteRenderer> ().enabled = true;
	}
}
