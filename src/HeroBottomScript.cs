/*
 * Tracks the hero's lower-body animation state and sends animator triggers only on real state
 * changes, so they don't pile up when called every frame. Ide and SitIde are ignored once the
 * state is Die, while Jump, Die and Reset always send their trigger. Reset shows the sprite again
 * and puts the state in Jump.
 */
using UnityEngine;

public class HeroBottomScript : MonoBehaviour
{

    private Animator animator;

    public HeroBottomState state;

    // Start is called before the first frame update
    void Start()
    {
        state = HeroBottomState.Ide;
        animator = GetComponent<Animator>();
    }

    public void Ide()
    {
        if(state != HeroBottomState.Ide && state != HeroBottomState.Die)
        {
            animator.SetTrigger("ide");
            state = HeroBottomState.Ide;
        }
    }

    public void Run()
    {
        if (state != HeroBottomState.Run)
        {
            animator.SetTrigger("run");
            state = HeroBottomState.Run;
        }
    }

    public void Jump()
    {
        animator.SetTrigger("jump");
        state = HeroBottomState.Jump;
    }

    public void SitIde()
    {
        if(state != HeroBottomState.SitIde && state != HeroBottomState.Die)
        {
            animator.SetTrigger("sit_anim");
            state = HeroBottomState.SitIde;
        }
    }

    public void Die()
    {
        animator.SetTrigger("die");
        state = HeroBottomState.Die;
    }

    public void Reset()
    {
        state = HeroBottomState.Jump;
        animator.SetTrigger("jump");
        GetComponent<SpriteRenderer>().enabled = true;
    }

}
