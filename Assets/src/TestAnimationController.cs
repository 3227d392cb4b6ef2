/*
 * Steps through an animation on a human model for debugging. NextFrame starts the state named in
 * the animation field at a tenth of normal speed, and Stop freezes it by setting the speed to
 * zero. On each physics step, the human's rigidbody turns toward the world origin and the elapsed
 * clip time is shown. The ball's local and world positions are logged, and the editor pauses once
 * that time passes 4 with the ball above z 0.
 */
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TestAnimationController : MonoBehaviour
{
    public InputField inputAnimation;
    public InputField inputFrame;
    public float currentFrame;
    public Animator animator;
    public Text currentFrameText;
    public Human3DController human;

    public void NextFrame()
    {
        string animation = inputAnimation.text;
        // Non-numeric text makes this throw, so the animation is not started.
        int nbFrame = System.Convert.ToInt32(inputFrame.text); // pas encore utilisé

        Play();
        animator.Play(animation, 0);
    }

    public void Stop()
    {
        animator.speed = 0;
    }

    public void Play()
    {
        animator.speed = 0.1f;
    }


    // Start is called before the first frame update
    void Start()
    {
    }

    void FixedUpdate()
    {
        Vector3 direction = new Vector3(0, 0, 0);
        direction.z = 0;

        direction -= human.Rigidbody.position;

        // Orient player towards the origin
        if (direction != Vector3.zero)
        {
            Quaternion rotation = Quaternion.LookRotation(direction, new Vector3(0, 0, 1));

            human.Rigidbody.MoveRotation(rotation);
        }


        AnimatorStateInfo currentAnimatorState = animator.GetCurrentAnimatorStateInfo(0);
        AnimatorClipInfo[] animatorInfo = animator.GetCurrentAnimatorClipInfo(0);

        // Clip length times normalized time gives the seconds into the clip. For example, a 2 s
        // clip at 0.5 gives 1.
        currentFrame = animatorInfo[0].clip.length * currentAnimatorState.normalizedTime;
        currentFrameText.text = currentFrame.ToString();

 
        Vector3 localBallPosition = human.ballAssociated.transform.localPosition;
        Vector3 ballPosition = human.ballAssociated.transform.position;
        
        Debug.LogWarning(this.name
            +"Local Position ball : "
            + localBallPosition.x.ToString(CultureInfo.InvariantCulture) 
            +", " + localBallPosition.y.ToString(CultureInfo.InvariantCulture)
            + ", " + localBallPosition.z.ToString(CultureInfo.InvariantCulture)
            );

        Debug.LogWarning("Position ball : "
            + ballPosition.x.ToString(CultureInfo.InvariantCulture)
            + ", " + ballPosition.y.ToString(CultureInfo.InvariantCulture)
            + ", " + ballPosition.z.ToString(CultureInfo.InvariantCulture)
            );

        if(this.currentFrame > 4 && ballPosition.z > 0)
        {
            Debug.Break();
        }

    }
}
