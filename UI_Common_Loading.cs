/*
 * Fills a loading bar toward a target progress in Update, at a speed chosen by SetCurrentProgress.
 * Show resets the fill, picks a random tip and targets 0.7, so finishing needs a later target of
 * at least 0.99.
 */
using UnityEngine;

public class UI_Common_Loading : MonoBehaviour {

	public UI_AnimationCtrl LoadingAnimation;
	public UISprite spriteProgress;
    public UILabel lTips;
	private float targetProgress;
	private float speed = 0.2f;
		
    public void Show()
	{
        LoadingAnimation.gameObject.SetActiveRecursively(true);
		LoadingAnimation.Show(UIAnimationType.Alpha,null,null);
        spriteProgress.fillAmount = 0;      
        SetTips();
        // At normal speed, 0.2 per second, filling from 0 to 0.7 takes about 3.5 seconds.
        SetCurrentProgress(LoadingVecolity.normal, 0.7f); 
	}
    void SetTips()
    {
        int index = Random.Range(0, MissionString.LoadingTips.Length);
        lTips.text = "Tips: "+ MissionString.LoadingTips[index]; 
    }
	
	public void Hide()
	{
		LoadingAnimation.Hide(true);
	}
	
    public void SetCurrentProgress(LoadingVecolity velocity,float _targetProgress)
	{
		targetProgress = _targetProgress;
		switch (velocity)
		{
			case LoadingVecolity.slow:
				speed = 0.1f;
	            break;
			case LoadingVecolity.normal:
				speed = 0.2f;
	            break;
			case LoadingVecolity.quick:
				speed = 0.5f;
	            break;
		}
	}
    public bool GetLoadingFinished()
    {
        return spriteProgress.fillAmount >= 0.99f;
    }
	// Update is called once per frame
	void Update ()
	{	
	    if(spriteProgress.fillAmount < targetProgress)
		{
            // The fill can pass the target by one frame's step, since only the value before the
            // step is checked.
            spriteProgress.fillAmount += Time.deltaTime * speed; 
	    }
	}
}
public  enum LoadingVecolity{
    slow,
    normal,
    quick 
};
