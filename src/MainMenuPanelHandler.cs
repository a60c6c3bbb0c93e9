/*
 * Eases the attached UIPanel in after InitializeForward or InitializeBack. lerpy falls from 1 to 0
 * at 5 per second, about 0.2 s, while alpha rises to 1 and scale moves to 1 from 0.8 going forward
 * or 1.2 going back. LateUpdate then stops until the next Initialize call.
 */
using UnityEngine;

public class MainMenuPanelHandler : MonoBehaviour {
	UIPanel myPanel;
    float lerpy;
	bool wasZero;
	bool goingForward;

    void Awake() {
        myPanel = GetComponent<UIPanel>();
	}



    void LateUpdate()
    {
        if (wasZero)
            return;

        lerpy -= Time.deltaTime * 5;
        if (lerpy < 0)
            lerpy = 0;

        if (goingForward)
        {
            transform.localScale = Vector3.one * Mathf.Lerp(1, 0.8f, lerpy);
        }
        else
        {
            transform.localScale = Vector3.one * Mathf.Lerp(1, 1.2f, lerpy);
        }
        myPanel.alpha = 1 - lerpy;

        if (lerpy == 0)
            wasZero = true;
    }

    public void InitializeBack()
    {
        lerpy = 1;
        wasZero = false;
        goingForward = false;
    }

    public void InitializeForward()
    {
        lerpy = 1;
        wasZero = false;
        goingForward = true;

    }

    public void setToForwardImmediate()
    {
        // Applies the forward scale for the current lerpy, leaving alpha and the animation state
        // unchanged.
        transform.localScale = Vector3.one * Mathf.Lerp(1, 0.8f, lerpy);
    }
}
