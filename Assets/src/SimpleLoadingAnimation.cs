/*
 * Turns mainIcon about its z axis in fixed jumps of _oneStepAngle degrees, one jump per _timeStep
 * seconds, giving a stepped spinner.
 */
using UnityEngine;

public class SimpleLoadingAnimation : MonoBehaviour
{

    public RectTransform mainIcon;
    public float        _timeStep;
    public float        _oneStepAngle;
    private float       _startTime;

    // Use this for initialization
    void Start () {
        _startTime = Time.time;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if ((Time.time - _startTime) >= _timeStep)
        {
            Vector3 angle   = mainIcon.localEulerAngles;
            angle.z         += _oneStepAngle;
            mainIcon.localEulerAngles = angle;
            // Restarting from now, not from the planned time, lets a late frame push every later
            // jump back.
            _startTime      = Time.time;
        }
	}

    
}
