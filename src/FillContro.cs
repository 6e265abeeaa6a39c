/*
 * Drains a UISprite's fillAmount from 1 to 0 over fillTime seconds, and each ShowFillAnimation
 * call restarts it from full.
 */
using UnityEngine;

public class FillContro : MonoBehaviour {

    private UISprite fillSprite;
    public float fillTime = 5;
    private float fillFrameCounter;

    private bool showFillAnim;

    void Awake()
    {
        fillSprite = GetComponent<UISprite>();
    }
	
    public void ShowFillAnimation()
    {
        showFillAnim = true;
        ReserFillParms();
    }

    private void ReserFillParms()
    {
        fillSprite.fillAmount = 1;
        fillFrameCounter = 0f;
    }

    private void Update()
    {
        if (showFillAnim)
        {
            fillFrameCounter += Time.deltaTime;
            // Example: with fillTime 5 and 2 seconds elapsed, (5 - 2) / 5 = 0.6.
            fillSprite.fillAmount = (fillTime - fillFrameCounter)/fillTime;
        }

        if(fillFrameCounter >= fillTime)
        {
            showFillAnim = false;
        }
    }
}
