/*
 * Plays a chosen animation on this object's Animator while a test key is held. Keys are checked
 * once per physics step, and only the first held key in the fixed order is used.
 */
using UnityEngine;

public class Test3D : MonoBehaviour
{

    /// <summary>
    /// The Animator is cached in Awake, so FixedUpdate expects one on the same GameObject.
    /// </summary>
    private Animator animator;

	void Awake ()
	{
        animator = GetComponent<Animator>();
	}

	void Start () {
	
	}
	
	void Update () {
	
	}

    void FixedUpdate()
    {
        // The branches are tested in order and the first held key wins. Holding D and A together
        // plays dribble_back_L. All states play on layer 0. With no listed key held, nothing is
        // called and the animator stays in its last state.
        if (Input.GetKey(KeyCode.D))
        {
           

            animator.Play("dribble_back_L", 0);
        }
        else if (Input.GetKey(KeyCode.I))          
            animator.Play("idle", 0);
        else if (Input.GetKey(KeyCode.F))
        {
            animator.Play("dribble_idle", 0);
        }
        else if (Input.GetKey(KeyCode.A))
        {
            animator.Play("run_fast_dribble", 0);
        }
        else if (Input.GetKey(KeyCode.B))
        {
            animator.Play("straf_def_L", 0);
        }
        else if (Input.GetKey(KeyCode.C))
        {
            animator.Play("wait_ball_int_R", 0);
        }
        else if (Input.GetKey(KeyCode.E))
        {
            animator.Play("sit_01", 0);
        }
        else if (Input.GetKey(KeyCode.F))
        {
            animator.Play("setting_screen", 0);
        }
        else if (Input.GetKey(KeyCode.G))
        {
            animator.Play("lay_up_R_6m", 0);
        }
        else if (Input.GetKey(KeyCode.H))
        {
            animator.Play("free_throw", 0);
        }
        else if (Input.GetKey(KeyCode.J))
        {
            animator.Play("tear_drop", 0);
        }
        else if (Input.GetKey(KeyCode.K))
        {
            animator.Play("shoot_ext", 0);
        }
        else if (Input.GetKey(KeyCode.L))
        {
            animator.Play("shoot_int", 0);
        }
    }
}
