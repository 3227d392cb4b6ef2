/*
 * Forwards each change of the canvas rect size to the assigned GameController, skipping it while
 * that field is unset.
 */
using UnityEngine;

public class MainCanvasController : MonoBehaviour
{

	// Use this for initialization
	void Awake () {
		
	}

    public void OnRectTransformDimensionsChange()
    {
        if(GameController != null)
        {
            GameController.OnResolutionChanged();
        }
    }

    public GameController GameController;
}
