using UnityEngine;

/// <summary>
/// Holds the ball's renderer for other code to reach.
/// </summary>
public class Ball3DController : MonoBehaviour
{
    public MeshRenderer meshRenderer;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
