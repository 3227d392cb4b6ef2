/*
 * Shows one team's score and plays a scoring animation for gains of one to three points.
 * UpdateScoreFromAnimation and the SetPlusNText methods are public and not called in this code, so
 * the displayed number and the "+N" label are left for the animation or other callers to set.
 */
using LibMETIER.Matchs.Joue;
using UnityEngine;

public class ScoreObjectController : MonoBehaviour
{
    public Animator animator;
    public ExtendedTextController scoreText;
    public ExtendedTextController scoreTextAnimation;

    private int currentScore;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitScore()
    {
        currentScore = 0;
        SetScore();
    }

    /// <summary>
    /// When animate is true and the gain is 1, 2 or 3, a clip plays and the text is not changed
    /// here; it keeps the old value until UpdateScoreFromAnimation runs. Example: going from 10 to
    /// 12 plays Score_2pts. A gain above 3 or animate false writes the new score at once.
    /// </summary>
    public void UpdateScore(int newScore, bool animate)
    {
        int delta = newScore - currentScore;
        currentScore = newScore;
        if(animate && delta <= 3)
        {
            switch(delta)
            {
                case 1:
                    {
                        animator.Play("Score_LF");
                    }
                    break;
                case 2:
                    {
                        animator.Play("Score_2pts");
                    }
                    break;
                case 3:
                    {
                        animator.Play("Score_3pts");
                    }
                    break;
            }
        }
        else
        {
            SetScore();
        }
    }

    private void SetScore()
    {
        scoreText.SetText(currentScore.ToString());
    }

    public void UpdateScoreFromAnimation()
    {
        SetScore();
    }

    public void SetPlus3Text()
    {
        scoreTextAnimation.SetText("+3");
    }

    public void SetPlus2Text()
    {
        scoreTextAnimation.SetText("+2");
    }

    public void SetPlus1Text()
    {
        scoreTextAnimation.SetText("+1");
    }
}
