/*
 * Runs an on-screen tutorial overlay. For each tutorial step, SetTutorialShow usually turns off
 * everything under this object and then turns on only what that step needs: the pointing finger,
 * the touch circle, the dark backdrop and the hint words. It places them at fixed local positions
 * and restarts their tweens. The finger works in one of two modes, a tap at one point driven by
 * its scale tween or a swipe between two points driven by its position tween. The last step is
 * stored so callers can read it back, and so a repeated quick-draw step is ignored.
 * HideAllWordsTemp and RecoverWordsList are a pair that hide whichever hint words are showing and
 * later bring back that same set.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every public field below is a scene object or NGUI tween that must be set before any method
/// runs. No method checks them for null, so a missing reference throws when a step that uses it is
/// shown.
/// </summary>
public class UI_Common_Tutorial : MonoBehaviour {
    /// <summary>
    /// Main pointing finger. In tap mode it stays at a fixed localPosition and plays
    /// fingerTweenScale. In swipe mode it plays fingerTweenPosition between a from and a to point.
    /// </summary>
    public GameObject objectFinger;
    /// <summary>
    /// Second finger, shown together with the main one by the SwipeMoveToDes step and by
    /// HintsSprintHorse; HideFinger turns it off along with the others.
    /// </summary>
    public GameObject objectFinger2;
    /// <summary>
    /// Ring placed at a tap target, animated by both circleTweenAlpha and circleTweenScale. The
    /// swipe-only steps leave it off.
    /// </summary>
    public GameObject objectTouchCircle;
    /// <summary>
    /// Hint container, turned on with a plain active = true in each step that shows words, before
    /// the word objects themselves are turned on recursively.
    /// </summary>
    public GameObject objectWordsHints;
    /// <summary>
    /// Dark backdrop, turned on only by MainMenuStart, the four shop steps, MapClickUse,
    /// MapClickBack and Claim7DailyReward.
    /// </summary>
    public GameObject objectBlackBack;    
    /// <summary>
    /// Turned on non-recursively in each reset, right after the root, so anything below it stays as
    /// the recursive reset left it until a step enables it.
    /// </summary>
    public GameObject objectForScale;    

    /// <summary>
    /// Backdrop alpha tween. Only the ShopClickWeapon step restarts it.
    /// </summary>
    public TweenAlpha blackTweenAlpha;
    /// <summary>
    /// Swipe tween of the main finger. Steps write its from and to before playing it, and disable
    /// it in tap mode so it no longer overwrites the finger's localPosition.
    /// </summary>
    public TweenPosition fingerTweenPosition;
    /// <summary>
    /// Tap tween of the main finger. Swipe steps disable it and then set localScale back to one, so
    /// the finger is not left at whatever scale the tween last applied.
    /// </summary>
    public TweenScale fingerTweenScale;
    /// <summary>
    /// Position tween of the second finger. Its from and to are never written here, so
    /// SwipeMoveToDes plays it with whatever values the component already holds.
    /// </summary>
    public TweenPosition fingerTweenPosition2;
    /// <summary>
    /// Scale tween of the second finger, enabled only by HintsSprintHorse.
    /// </summary>
    public TweenScale fingerTweenScale2;
    /// <summary>
    /// The two circle tweens are always enabled and restarted together whenever the circle is
    /// shown.
    /// </summary>
    public TweenAlpha circleTweenAlpha;
    public TweenScale circleTweenScale;

    public GameObject wordsSwipeMoveToDes;
    public GameObject wordsSwipeToMove;
    /// <summary>
    /// Unlike the other words shown in the same steps, this object and wordsReload are not recorded
    /// by HideAllWordsTemp, so they stay visible through a temporary hide.
    /// </summary>
    public GameObject wordsSwipeToLook;
    public GameObject wordsShootTheEnemy;
    public GameObject wordsDrawYourGun;
    public GameObject wordsBuyKnife;
    public GameObject wordsKillTheEnemy;
    public GameObject wordsPickDrop;
    public GameObject wordsGetBlood;
    public GameObject WordsUseBlood;
    public GameObject wordsCallHorse;
    public GameObject wordsGoToTheTown;
    public GameObject wordsMiniTapTheRightTime;
    public GameObject wordsReload;
    public GameObject wordsBuyWeapon;
    public GameObject wordsMissionFailedClose;

    /// <summary>
    /// Four text lines that the Walk_ steps pass through in order. Each is a UI_AnimationCtrl whose
    /// TweenPosition and tweenAlpha members are driven directly from here.
    /// </summary>
    public UI_AnimationCtrl wordsThisWest;
    public UI_AnimationCtrl wordsYouNotNew;
    public UI_AnimationCtrl wordsButDuYou;
    public UI_AnimationCtrl wordsAndWhat;


    /// <summary>
    /// Last step passed to SetTutorialShow. It holds the enum's default (zero) value until the
    /// first call, and is read by GetCurStep and by the quick-draw repeat check.
    /// </summary>
    private TutorialStep curStep;


    
    /// <summary>
    /// Swipe paths for the main finger, in local coordinates. The top path goes from (-291, -127)
    /// to (-281, -54), which is 10 right and 73 up. The left and right paths start at the same
    /// point and move 67 left (to -358) or 73 right (to -218) along y = -127.
    /// </summary>
    private Vector3 SwipeMoveToTopDes_FingerFrom = new Vector3(-291f, -127f, 0);
    private Vector3 SwipeMoveToTopDes_FingerTo = new Vector3(-281f, -54f, 0);
    private Vector3 SwipeMoveToLeftDes_FingerFrom = new Vector3(-291f, -127f, 0);
    private Vector3 SwipeMoveToLeftDes_FingerTo = new Vector3(-358f, -127f, 0);
    private Vector3 SwipeMoveToRightDes_FingerFrom = new Vector3(-291f, -127f, 0);
    private Vector3 SwipeMoveToRightDes_FingerTo = new Vector3(-218f, -127f, 0);

    /// <summary>
    /// Dart swipe path: straight up by 100 units at x = 0, from y = -10 to y = 90.
    /// </summary>
    private Vector3 SwipeDartDes_FingerFrom = new Vector3(0f, -10f, 0);
    private Vector3 SwipeDartDes_FingerTo = new Vector3(0f, 90f, 0);

    /// <summary>
    /// Tap targets come in finger/circle pairs that sit a few units apart. For example, the
    /// MainStart circle is at y -125.09, about 2.4 below the finger at y -122.66. The DrawYourGun
    /// pair is used by the ShootTheEnemy step.
    /// </summary>
    private Vector3 MainStart_FingerPos = new Vector3(0, -122.6619f, 0);
    private Vector3 MainStart_CirclePos = new Vector3(0, -125.0855f, 0);
    private Vector3 DrawYourGun_FingerPos = new Vector3(300f, -133f, 0);
    private Vector3 DrawYourGun_CirclePos = new Vector3(299.72f, -140.7f, 0);
    private Vector3 ClickStore_FingerPos = new Vector3(335.1835f, 211.4108f, 0);
    private Vector3 ClickStore_CirclePos = new Vector3(338.4168f, 200.63f, 0);
    private Vector3 ClickWeapon_FingerPos = new Vector3(71.23058f, 140.1425f, 0);
    private Vector3 ClickWeapon_CirclePos = new Vector3(70.43f, 138.9f, 0);
    /// <summary>
    /// Shop scroll path: the finger moves from x 233.94 to x 70.14 at a constant y of -47.92, about
    /// 163.8 units to the left.
    /// </summary>
    private Vector3 ScrollToKnife_FingerFrom = new Vector3(233.9394f, -47.92373f, 0);
    private Vector3 ScrollToKnife_FingerTo = new Vector3(70.13995f, -47.92373f, 0);
    private Vector3 ClickBuy_FingerPos = new Vector3(153.8848f, -189.5682f, 0);
    private Vector3 ClickBuy_CirclePos = new Vector3(153.2f, -197.5234f, 0);
    /// <summary>
    /// The ClickBack pair is shared by ShopWaitingClickBack and MapClickBack, so moving it moves
    /// the finger in both steps.
    /// </summary>
    private Vector3 ClickBack_FingerPos = new Vector3(-331.4f, 207.3f, 0);
    private Vector3 ClickBack_CirclePos = new Vector3(-329.2f, 201.5f, 0);
    private Vector3 ClickMap_FingerPos = new Vector3(310f, 116f, 0);
    private Vector3 ClickMap_CirclePos = new Vector3(310f, 108f, 0);
    private Vector3 ClickUseBlood_FingerPos = new Vector3(-135.8756f, 130.6077f, 0);
    private Vector3 ClickUseBlood_CirclePos = new Vector3(-133.8381f, 128.1944f, 0);
    private Vector3 ClickCallHorse_FingerPos = new Vector3(344.68f, -37.34848f, 0);
    private Vector3 ClickCallHorse_CirclePos = new Vector3(344.68f, -45.45044f, 0);
    /// <summary>
    /// For the sprint hint, finger and circle sit on one point. Only HintsSprintHorse uses this
    /// pair.
    /// </summary>
    private Vector3 ClickHorseSprint_FingerPos = new Vector3(265f, -45f, 0);
    private Vector3 ClickHorseSprint_CirclePos = new Vector3(265f, -45f, 0);
    private Vector3 Click7DayReward_FingerPos = new Vector3(-166.0895f, 19.84f, 0);
    private Vector3 Click7DayReward_CirclePos = new Vector3(-164.01f, 14.43f, 0);    
    private Vector3 ClickUpdagraWeapon_FingerPos = new Vector3(-223.9442f, -140.2997f, 0);
    private Vector3 ClickUpdagraWeapon_CirclePos = new Vector3(-223.2936f, -140.7435f, 0);

    /// <summary>
    /// The two mission-failed steps place the finger at these points and show no circle.
    /// </summary>
    private Vector3 ClickMissionFailedBuyWeapon_FingerPos = new Vector3(336.9488f, 208.8526f, 0);
    private Vector3 ClickMissionFailedBuyWeapon_CirclePos = new Vector3(335.6268f, 200.413f, 0);
    private Vector3 ClickMissionFailedClose_FingerPos = new Vector3(241.7898f, 141.0731f, 0);

    /// <summary>
    /// The five map-item targets share x -132.52, and each one sits about 72 to 77 units below the
    /// one before it (y 105.88, 30.69, -41.81, -118.32, -189.90). Within each pair the finger and
    /// circle coincide.
    /// </summary>
    private Vector3 ClickMapExpand0_FingerPos = new Vector3(-132.5242f, 105.8812f, 0);
    private Vector3 ClickMapExpand0_CirclePos = new Vector3(-132.5242f, 105.8812f, 0);
    private Vector3 ClickMapExpand1_FingerPos = new Vector3(-132.5242f, 30.69488f, 0);
    private Vector3 ClickMapExpand1_CirclePos = new Vector3(-132.5242f, 30.69488f, 0);
    private Vector3 ClickMapExpand2_FingerPos = new Vector3(-132.5242f, -41.80618f, 0);
    private Vector3 ClickMapExpand2_CirclePos = new Vector3(-132.5242f, -41.80618f, 0);
    private Vector3 ClickMapExpand3_FingerPos = new Vector3(-132.5242f, -118.317f, 0);
    private Vector3 ClickMapExpand3_CirclePos = new Vector3(-132.5242f, -118.317f, 0);
    private Vector3 ClickMapExpand4_FingerPos = new Vector3(-132.5242f, -189.9042f, 0);
    private Vector3 ClickMapExpand4_CirclePos = new Vector3(-132.5242f, -189.9042f, 0);
    private Vector3 ClickSideMission_FingerPos = new Vector3(-62f, 152.84f, 0);
    private Vector3 ClickSideMission_CirclePos = new Vector3(-62f, 157.2f, 0);
    private Vector3 QuickDrawTapScreen_FingerPos = new Vector3(205.8f, -37.3f, 0);
    private Vector3 QuickDrawTapScreen_CirclePos = new Vector3(204.1f, -44.7f, 0);

    /// <summary>
    /// Word objects hidden by the last HideAllWordsTemp call. RecoverWordsList drains the list, and
    /// the FinishedAll step empties it so a later recovery has nothing left to restore.
    /// </summary>
    private List<GameObject> HideWordsList = new List<GameObject>();
    
    /// <summary>
    /// Shows one tutorial step and records it in curStep. Each call replaces what the previous call
    /// showed, except in the few cases that skip the reset, and restarts that step's tweens from
    /// the beginning. This holds even when the same step is shown again, apart from the two
    /// quick-draw directions.
    /// </summary>
    public void SetTutorialShow(TutorialStep step)
    {
        // Most cases start with the same reset. PickdedBlood and the Walk_ steps after the first
        // skip it and build on what the previous step left on screen, while FinishedAll only
        // hides.
        switch (step)
        {
            case TutorialStep.MainMenuStart:
                // Reset: turn off this object and everything under it, then turn the root and
                // objectForScale back on by themselves. Setting active = true is not recursive, so
                // every other object stays off until the case enables it.
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;
                
                objectForScale.active = true;
                objectBlackBack.SetActiveRecursively(true);

                // Tap mode. The position tween is disabled before the finger is placed so it
                // cannot move it away. Then the scale tween is played forward and reset to its
                // beginning, so the animation starts from the start even if it ran before.
                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = MainStart_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();
                // The circle follows the same pattern: show it, enable both tweens, place it, then
                // restart each tween from its beginning.
                objectTouchCircle.SetActiveRecursively(true);
                circleTweenAlpha.enabled = true;
                circleTweenScale.enabled = true;
                objectTouchCircle.transform.localPosition = MainStart_CirclePos;
                circleTweenAlpha.PlayForward();
                circleTweenAlpha.ResetToBeginning();
                circleTweenScale.PlayForward();
                circleTweenScale.ResetToBeginning();
                break;
            // This is the only step that shows both fingers at once. The main finger swipes the
            // top path while the second plays its own stored path, and three word objects appear
            // with them.
            case TutorialStep.SwipeMoveToDes:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;             
                
                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = true;
                fingerTweenScale.enabled = false;
                objectWordsHints.active = true;
                wordsSwipeToMove.SetActiveRecursively(true);
                wordsSwipeMoveToDes.SetActiveRecursively(true);
                // The scale tween is now disabled, so the scale is set back to one; otherwise the
                // finger could keep a partly scaled size from an earlier tap step.
                objectFinger.transform.localScale = Vector3.one;
                // The path is written before playing so the restart begins at the new from point,
                // not at the end of a previous path.
                fingerTweenPosition.from = SwipeMoveToTopDes_FingerFrom;
                fingerTweenPosition.to = SwipeMoveToTopDes_FingerTo;
                fingerTweenPosition.PlayForward();
                fingerTweenPosition.ResetToBeginning();

                // The second finger only gets its position tween; its scale tween is disabled and
                // its path comes from the component itself.
                wordsSwipeToLook.SetActiveRecursively(true);
                objectFinger2.SetActiveRecursively(true);
                fingerTweenPosition2.enabled = true;
                fingerTweenScale2.enabled = false;
                fingerTweenPosition2.PlayForward();
                fingerTweenPosition2.ResetToBeginning();
                break;
            // Taps at the DrawYourGun pair and shows three word objects. HideWords can later hide
            // each of these three words on its own.
            case TutorialStep.ShootTheEnemy:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;
                                
                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = DrawYourGun_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();
                objectTouchCircle.SetActiveRecursively(true);
                circleTweenAlpha.enabled = true;
                circleTweenScale.enabled = true;
                objectTouchCircle.transform.localPosition = DrawYourGun_CirclePos;
                circleTweenAlpha.PlayForward();
                circleTweenAlpha.ResetToBeginning();
                circleTweenScale.PlayForward();
                circleTweenScale.ResetToBeginning();

                objectWordsHints.active = true;
                wordsShootTheEnemy.SetActiveRecursively(true);
                wordsDrawYourGun.SetActiveRecursively(true);
                wordsReload.SetActiveRecursively(true);
                break;
            // Shows wordsBuyKnife. ShopClickWeapon turns the same words on again because its own
            // reset turns them off.
            case TutorialStep.ClickStore:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;

                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = ClickStore_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();
                objectTouchCircle.SetActiveRecursively(true);
                circleTweenAlpha.enabled = true;
                circleTweenScale.enabled = true;
                objectTouchCircle.transform.localPosition = ClickStore_CirclePos;
                circleTweenAlpha.PlayForward();
                circleTweenAlpha.ResetToBeginning();
                circleTweenScale.PlayForward();
                circleTweenScale.ResetToBeginning();

                objectWordsHints.active = true;
                wordsBuyKnife.SetActiveRecursively(true);
                break;
            // Backdrop plus a restart of its alpha tween, the only place that tween is replayed.
            case TutorialStep.ShopClickWeapon:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;
                objectBlackBack.SetActiveRecursively(true);
                blackTweenAlpha.PlayForward();
                blackTweenAlpha.ResetToBeginning();

                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = ClickWeapon_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();
                objectTouchCircle.SetActiveRecursively(true);
                circleTweenAlpha.enabled = true;
                circleTweenScale.enabled = true;
                objectTouchCircle.transform.localPosition = ClickWeapon_CirclePos;
                circleTweenAlpha.PlayForward();
                circleTweenAlpha.ResetToBeginning();
                circleTweenScale.PlayForward();
                circleTweenScale.ResetToBeginning();

                objectWordsHints.active = true;
                wordsBuyKnife.SetActiveRecursively(true);
                break;
            // Swipe across the shop list with the backdrop, and no circle or words.
            case TutorialStep.ShopScrollWeapon:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;
                objectBlackBack.SetActiveRecursively(true);

                objectFinger.SetActiveRecursively(true);
                fingerTweenScale.enabled = false;
                objectFinger.transform.localScale = Vector3.one;
                fingerTweenPosition.enabled = true;
                fingerTweenPosition.from = ScrollToKnife_FingerFrom;
                fingerTweenPosition.to = ScrollToKnife_FingerTo;
                fingerTweenPosition.PlayForward();
                fingerTweenPosition.ResetToBeginning();
                break;
            // Tap at the buy point over the backdrop, with no words.
            case TutorialStep.ShopWaitingClickBuy:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;
                objectBlackBack.SetActiveRecursively(true);

                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = ClickBuy_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();
                objectTouchCircle.SetActiveRecursively(true);
                circleTweenAlpha.enabled = true;
                circleTweenScale.enabled = true;
                objectTouchCircle.transform.localPosition = ClickBuy_CirclePos;
                circleTweenAlpha.PlayForward();
                circleTweenAlpha.ResetToBeginning();
                circleTweenScale.PlayForward();
                circleTweenScale.ResetToBeginning();
                break;
            // Same as the buy step, but at the shared ClickBack pair.
            case TutorialStep.ShopWaitingClickBack:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;
                objectBlackBack.SetActiveRecursively(true);

                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = ClickBack_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();
                objectTouchCircle.SetActiveRecursively(true);
                circleTweenAlpha.enabled = true;
                circleTweenScale.enabled = true;
                objectTouchCircle.transform.localPosition = ClickBack_CirclePos;
                circleTweenAlpha.PlayForward();
                circleTweenAlpha.ResetToBeginning();
                circleTweenScale.PlayForward();
                circleTweenScale.ResetToBeginning();
                break;
            // Words only, no finger or circle. HideWords can remove these words.
            case TutorialStep.UseKnifeAttack:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;
                objectWordsHints.active = true;
                wordsKillTheEnemy.SetActiveRecursively(true);
                break;
            // Words only; the following PickdedBlood step swaps them for the get-blood words.
            case TutorialStep.GoPickDrops:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;
                objectWordsHints.active = true;
                wordsPickDrop.SetActiveRecursively(true);
                break;
            // No reset: whatever the previous step left on stays visible. The pick-drop words are
            // turned off, the get-blood words on, and the finger and circle are placed at the
            // ClickMap pair. The root and objectForScale are not switched on here, so this relies
            // on them still being active.
            case TutorialStep.PickdedBlood:
                objectWordsHints.active = true;
                wordsGetBlood.SetActiveRecursively(true);
                wordsPickDrop.SetActiveRecursively(false);

                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = ClickMap_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();
                objectTouchCircle.SetActiveRecursively(true);
                circleTweenAlpha.enabled = true;
                circleTweenScale.enabled = true;
                objectTouchCircle.transform.localPosition = ClickMap_CirclePos;
                circleTweenAlpha.PlayForward();
                circleTweenAlpha.ResetToBeginning();
                circleTweenScale.PlayForward();
                circleTweenScale.ResetToBeginning();
                break;
            // Backdrop, the use-blood words, and a tap at the ClickUseBlood pair.
            case TutorialStep.MapClickUse:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;
                objectBlackBack.SetActiveRecursively(true);
                objectWordsHints.active = true;
                WordsUseBlood.SetActiveRecursively(true);

                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = ClickUseBlood_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();
                objectTouchCircle.SetActiveRecursively(true);
                circleTweenAlpha.enabled = true;
                circleTweenScale.enabled = true;
                objectTouchCircle.transform.localPosition = ClickUseBlood_CirclePos;
                circleTweenAlpha.PlayForward();
                circleTweenAlpha.ResetToBeginning();
                circleTweenScale.PlayForward();
                circleTweenScale.ResetToBeginning();
                break;
            // Same layout as ShopWaitingClickBack, reusing the ClickBack pair over the backdrop.
            case TutorialStep.MapClickBack:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;
                objectBlackBack.SetActiveRecursively(true);

                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = ClickBack_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();
                objectTouchCircle.SetActiveRecursively(true);
                circleTweenAlpha.enabled = true;
                circleTweenScale.enabled = true;
                objectTouchCircle.transform.localPosition = ClickBack_CirclePos;
                circleTweenAlpha.PlayForward();
                circleTweenAlpha.ResetToBeginning();
                circleTweenScale.PlayForward();
                circleTweenScale.ResetToBeginning();
                break;
            // Tap at the call-horse pair with its words; HintsSprintHorse later adds the sprint
            // hint on top without a reset.
            case TutorialStep.CallHorse:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;

                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = ClickCallHorse_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();

                objectWordsHints.active = true;
                objectTouchCircle.SetActiveRecursively(true);
                wordsCallHorse.SetActiveRecursively(true);
                circleTweenAlpha.enabled = true;
                circleTweenScale.enabled = true;
                objectTouchCircle.transform.localPosition = ClickCallHorse_CirclePos;
                circleTweenAlpha.PlayForward();
                circleTweenAlpha.ResetToBeginning();
                circleTweenScale.PlayForward();
                circleTweenScale.ResetToBeginning();
                break;
            // Words only, no finger.
            case TutorialStep.RidingHorse:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;
                
                objectWordsHints.active = true;
                wordsGoToTheTown.SetActiveRecursively(true);
                break;
            // First line of the Walk_ sequence. After a reset, wordsThisWest is shown with its
            // position tween held off, and its alpha tween runs backward, from its 'to' value
            // toward its 'from' value.
            case TutorialStep.Walk_WordsThisWest:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;
              
                objectWordsHints.active = true;
                wordsThisWest.gameObject.SetActiveRecursively(true);
                wordsThisWest.TweenPosition.enabled = false;
                wordsThisWest.tweenAlpha.enabled = true;
                wordsThisWest.tweenAlpha.PlayReverse();
                break;
            // No reset, so the previous line stays visible while its position and alpha tweens
            // restart forward. The next line then appears the same way the first did. These steps
            // rely on running in order after Walk_WordsThisWest, since none of them turns on the
            // root or the earlier line.
            case TutorialStep.Walk_WordsYouNotNew:
                objectWordsHints.active = true;
                wordsThisWest.TweenPosition.enabled = true;
                wordsThisWest.TweenPosition.PlayForward();
                wordsThisWest.TweenPosition.ResetToBeginning();
                wordsThisWest.tweenAlpha.enabled = true;
                wordsThisWest.tweenAlpha.PlayForward();
                wordsThisWest.tweenAlpha.ResetToBeginning();

                wordsYouNotNew.gameObject.SetActiveRecursively(true);
                wordsYouNotNew.TweenPosition.enabled = false;
                wordsYouNotNew.tweenAlpha.enabled = true;
                wordsYouNotNew.tweenAlpha.PlayReverse();
                break;
            // Same hand-off one line later: wordsYouNotNew plays forward while wordsButDuYou
            // appears with its alpha played backward.
            case TutorialStep.Walk_WordsButDoYou:
                objectWordsHints.active = true;
                wordsYouNotNew.TweenPosition.enabled = true;
                wordsYouNotNew.TweenPosition.PlayForward();
                wordsYouNotNew.TweenPosition.ResetToBeginning();
                wordsYouNotNew.tweenAlpha.enabled = true;
                wordsYouNotNew.tweenAlpha.PlayForward();
                wordsYouNotNew.tweenAlpha.ResetToBeginning();

                wordsButDuYou.gameObject.SetActiveRecursively(true);
                wordsButDuYou.TweenPosition.enabled = false;
                wordsButDuYou.tweenAlpha.enabled = true;
                wordsButDuYou.tweenAlpha.PlayReverse();
                break;
            // Same hand-off again: wordsButDuYou plays forward while wordsAndWhat appears.
            case TutorialStep.Walk_WordsAndWhat:
                objectWordsHints.active = true;
                wordsButDuYou.TweenPosition.enabled = true;
                wordsButDuYou.TweenPosition.PlayForward();
                wordsButDuYou.TweenPosition.ResetToBeginning();
                wordsButDuYou.tweenAlpha.enabled = true;
                wordsButDuYou.tweenAlpha.PlayForward();
                wordsButDuYou.tweenAlpha.ResetToBeginning();

                wordsAndWhat.gameObject.SetActiveRecursively(true);
                wordsAndWhat.TweenPosition.enabled = false;
                wordsAndWhat.tweenAlpha.enabled = true;
                wordsAndWhat.tweenAlpha.PlayReverse();
                break;
            // Ends the sequence by playing the last line's tweens forward; no new line is shown.
            case TutorialStep.Walk_DisappearWords:
                objectWordsHints.active = true;
                wordsAndWhat.TweenPosition.enabled = true;
                wordsAndWhat.TweenPosition.PlayForward();
                wordsAndWhat.TweenPosition.ResetToBeginning();
                wordsAndWhat.tweenAlpha.enabled = true;
                wordsAndWhat.tweenAlpha.PlayForward();
                wordsAndWhat.tweenAlpha.ResetToBeginning();
                break;
            // Empties the temporary word list first so a later RecoverWordsList cannot bring back
            // words from the finished tutorial, then hides everything.
            case TutorialStep.FinishedAll:
                HideWordsList.Clear();
                gameObject.SetActiveRecursively(false);
                break;
            // Swipe-left hint for the quick-draw mini-game, with the same starting point as the
            // right and top paths.
            case TutorialStep.QuickDraw_MoveLeft:
                // If this direction is already the current step, return before anything changes,
                // so repeated calls do not restart the swipe. After Hide, a different step must
                // come first for this direction to show again, because curStep still holds it.
                if (curStep == step)
                {
                    return;
                }

                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;
                              
                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = true;
                fingerTweenScale.enabled = false;
                objectFinger.transform.localScale = Vector3.one;
                fingerTweenPosition.from = SwipeMoveToLeftDes_FingerFrom;
                fingerTweenPosition.to = SwipeMoveToLeftDes_FingerTo;
                fingerTweenPosition.PlayForward();
                fingerTweenPosition.ResetToBeginning();

                objectWordsHints.active = true;
                // ShowWords and HideWords also switch these words, so they can be toggled without
                // changing the step.
                wordsMiniTapTheRightTime.SetActiveRecursively(true);
                break;
            // Mirror of the left case with the right path; the same repeat check applies.
            case TutorialStep.QuickDraw_MoveRight:
                if (curStep == step)
                {
                    return;
                }

                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;
                           
                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = true;
                fingerTweenScale.enabled = false;
                objectFinger.transform.localScale = Vector3.one;
                fingerTweenPosition.from = SwipeMoveToRightDes_FingerFrom;
                fingerTweenPosition.to = SwipeMoveToRightDes_FingerTo;
                fingerTweenPosition.PlayForward();
                fingerTweenPosition.ResetToBeginning();

                objectWordsHints.active = true;
                wordsMiniTapTheRightTime.SetActiveRecursively(true);
                break;
            // Upward swipe on the dart path, with no circle or words.
            case TutorialStep.Dart_MoveTop:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;

                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = true;
                fingerTweenScale.enabled = false;
                objectFinger.transform.localScale = Vector3.one;
                fingerTweenPosition.from = SwipeDartDes_FingerFrom;
                fingerTweenPosition.to = SwipeDartDes_FingerTo;
                fingerTweenPosition.PlayForward();
                fingerTweenPosition.ResetToBeginning();
                break;
            // Tap at the QuickDrawTapScreen pair, with no words.
            case TutorialStep.QuickDrawTap:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;

                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = QuickDrawTapScreen_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();
                objectTouchCircle.SetActiveRecursively(true);
                circleTweenAlpha.enabled = true;
                circleTweenScale.enabled = true;
                objectTouchCircle.transform.localPosition = QuickDrawTapScreen_CirclePos;
                circleTweenAlpha.PlayForward();
                circleTweenAlpha.ResetToBeginning();
                circleTweenScale.PlayForward();
                circleTweenScale.ResetToBeginning();
                break;
            // Tap at the daily-reward pair over the backdrop.
            case TutorialStep.Claim7DailyReward:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;
                objectBlackBack.SetActiveRecursively(true);
                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = Click7DayReward_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();
                objectTouchCircle.SetActiveRecursively(true);
                circleTweenAlpha.enabled = true;
                circleTweenScale.enabled = true;
                objectTouchCircle.transform.localPosition = Click7DayReward_CirclePos;
                circleTweenAlpha.PlayForward();
                circleTweenAlpha.ResetToBeginning();
                circleTweenScale.PlayForward();
                circleTweenScale.ResetToBeginning();
                break;                
            // Tap at the weapon-upgrade pair, with no backdrop or words.
            case TutorialStep.UpgradWeapon:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;

                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = ClickUpdagraWeapon_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();
                objectTouchCircle.SetActiveRecursively(true);
                circleTweenAlpha.enabled = true;
                circleTweenScale.enabled = true;
                objectTouchCircle.transform.localPosition = ClickUpdagraWeapon_CirclePos;
                circleTweenAlpha.PlayForward();
                circleTweenAlpha.ResetToBeginning();
                circleTweenScale.PlayForward();
                circleTweenScale.ResetToBeginning();
                break;
            // Finger only, with no circle. Calling gameObject on a GameObject returns that same
            // object, so the next lines act on the word object itself.
            case TutorialStep.MissionFailedBuyWeapon:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;

                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = ClickMissionFailedBuyWeapon_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();

                objectWordsHints.active = true;
                wordsBuyWeapon.gameObject.SetActiveRecursively(true);
                break;
            // Same layout as the buy-weapon case, using the close point and its words.
            case TutorialStep.MissionFailedCloseGiveUp:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;

                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = ClickMissionFailedClose_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();

                objectWordsHints.active = true;
                wordsMissionFailedClose.gameObject.SetActiveRecursively(true);
                break;
            // The five MapItem cases differ only in which position pair they use.
            case TutorialStep.MapItem0_Expand:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;

                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = ClickMapExpand0_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();
                objectTouchCircle.SetActiveRecursively(true);
                circleTweenAlpha.enabled = true;
                circleTweenScale.enabled = true;
                objectTouchCircle.transform.localPosition = ClickMapExpand0_CirclePos;
                circleTweenAlpha.PlayForward();
                circleTweenAlpha.ResetToBeginning();
                circleTweenScale.PlayForward();
                circleTweenScale.ResetToBeginning();
                break;
            case TutorialStep.MapItem1_Expand:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;

                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = ClickMapExpand1_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();
                objectTouchCircle.SetActiveRecursively(true);
                circleTweenAlpha.enabled = true;
                circleTweenScale.enabled = true;
                objectTouchCircle.transform.localPosition = ClickMapExpand1_CirclePos;
                circleTweenAlpha.PlayForward();
                circleTweenAlpha.ResetToBeginning();
                circleTweenScale.PlayForward();
                circleTweenScale.ResetToBeginning();
                break;
            case TutorialStep.MapItem2_Expand:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;

                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = ClickMapExpand2_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();
                objectTouchCircle.SetActiveRecursively(true);
                circleTweenAlpha.enabled = true;
                circleTweenScale.enabled = true;
                objectTouchCircle.transform.localPosition = ClickMapExpand2_CirclePos;
                circleTweenAlpha.PlayForward();
                circleTweenAlpha.ResetToBeginning();
                circleTweenScale.PlayForward();
                circleTweenScale.ResetToBeginning();
                break;
            case TutorialStep.MapItem3_Expand:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;

                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = ClickMapExpand3_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();
                objectTouchCircle.SetActiveRecursively(true);
                circleTweenAlpha.enabled = true;
                circleTweenScale.enabled = true;
                objectTouchCircle.transform.localPosition = ClickMapExpand3_CirclePos;
                circleTweenAlpha.PlayForward();
                circleTweenAlpha.ResetToBeginning();
                circleTweenScale.PlayForward();
                circleTweenScale.ResetToBeginning();
                break;
            case TutorialStep.MapItem4_Expand:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;

                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = ClickMapExpand4_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();
                objectTouchCircle.SetActiveRecursively(true);
                circleTweenAlpha.enabled = true;
                circleTweenScale.enabled = true;
                objectTouchCircle.transform.localPosition = ClickMapExpand4_CirclePos;
                circleTweenAlpha.PlayForward();
                circleTweenAlpha.ResetToBeginning();
                circleTweenScale.PlayForward();
                circleTweenScale.ResetToBeginning();
                break;
            // Tap at the side-mission pair, with no words.
            case TutorialStep.ClickSideMission:
                gameObject.SetActiveRecursively(false);
                gameObject.active = true;
                objectForScale.active = true;

                objectFinger.SetActiveRecursively(true);
                fingerTweenPosition.enabled = false;
                fingerTweenScale.enabled = true;
                objectFinger.transform.localPosition = ClickSideMission_FingerPos;
                fingerTweenScale.PlayForward();
                fingerTweenScale.ResetToBeginning();
                objectTouchCircle.SetActiveRecursively(true);
                circleTweenAlpha.enabled = true;
                circleTweenScale.enabled = true;
                objectTouchCircle.transform.localPosition = ClickSideMission_CirclePos;
                circleTweenAlpha.PlayForward();
                circleTweenAlpha.ResetToBeginning();
                circleTweenScale.PlayForward();
                circleTweenScale.ResetToBeginning();
                break;
        }
        
        // Reached by every value except a repeated quick-draw direction. A value with no case
        // above changes nothing on screen but is still recorded here.
        curStep = step;
    }

    /// <summary>
    /// Returns the value recorded by the last SetTutorialShow call that reached its end.
    /// </summary>
    public TutorialStep GetCurStep()
    {
        return curStep;
    }

    /// <summary>
    /// Hides the root and everything under it. It leaves curStep and HideWordsList unchanged, so a
    /// recovery after this can still find the recorded words.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Turns off both fingers and the circle, but leaves words, backdrop and curStep as they are.
    /// Tween settings are kept, and the next step that shows a finger sets its mode again.
    /// </summary>
    public void HideFinger()
    {
        objectFinger.SetActiveRecursively(false);
        objectFinger2.SetActiveRecursively(false);
        objectTouchCircle.SetActiveRecursively(false);
    }

    /// <summary>
    /// Adds a sprint hint on top of the current display without a reset. The second finger taps at
    /// the sprint point, the main finger swipes the top path, and the circle sits under the tap.
    /// The root's own active flag is not touched.
    /// </summary>
    public void HintsSprintHorse()
    {
        // The second finger uses tap mode here, the only place its scale tween is enabled, so its
        // position tween is turned off first.
        objectFinger2.SetActiveRecursively(true);
        fingerTweenPosition2.enabled = false;
        fingerTweenScale2.enabled = true;
        objectFinger2.transform.localPosition = ClickHorseSprint_FingerPos;
        fingerTweenScale2.PlayForward();
        fingerTweenScale2.ResetToBeginning();

        // Main finger swipes the same top path as SwipeMoveToDes, from (-291, -127) to (-281,
        // -54).
        objectFinger.SetActiveRecursively(true);
        fingerTweenPosition.enabled = true;
        fingerTweenScale.enabled = false;
        objectFinger.transform.localScale = Vector3.one;
        fingerTweenPosition.from = SwipeMoveToTopDes_FingerFrom;
        fingerTweenPosition.to = SwipeMoveToTopDes_FingerTo;
        fingerTweenPosition.PlayForward();
        fingerTweenPosition.ResetToBeginning();

        objectTouchCircle.SetActiveRecursively(true);
        circleTweenAlpha.enabled = true;
        circleTweenScale.enabled = true;
        objectTouchCircle.transform.localPosition = ClickHorseSprint_CirclePos;
        circleTweenAlpha.PlayForward();
        circleTweenAlpha.ResetToBeginning();
        circleTweenScale.PlayForward();
        circleTweenScale.ResetToBeginning();
    }

    /// <summary>
    /// Turns off one hint-word object. Only these six values have an effect; any other value falls
    /// to the default and does nothing. Neither curStep nor HideWordsList changes.
    /// </summary>
    public void HideWords(TutorialWords word)
    {
        switch (word)
        {
            case TutorialWords.SwipeToMove:
                wordsSwipeToMove.SetActiveRecursively(false);
                break;
            case TutorialWords.ShootTheEnemy:
                wordsShootTheEnemy.SetActiveRecursively(false);
                break;
            case TutorialWords.DrawYourGun:
                wordsDrawYourGun.SetActiveRecursively(false);
                break;
            case TutorialWords.KillTheEnemy:
                wordsKillTheEnemy.SetActiveRecursively(false);
                break;
            case TutorialWords.MiniTapTheRightTime:
                wordsMiniTapTheRightTime.SetActiveRecursively(false);
                break;
            case TutorialWords.Reload:
                wordsReload.SetActiveRecursively(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows the mini-game tap words without a reset and without touching curStep. Any other value
    /// does nothing.
    /// </summary>
    public void ShowWords(TutorialWords word)
    {
        switch (word)
        {
            case TutorialWords.MiniTapTheRightTime:
                // The root, objectForScale and the hint container are each switched on
                // non-recursively, so this does not also turn on fingers or other words that a
                // previous Hide left off.
                gameObject.active = true;
                objectForScale.active = true;
                objectWordsHints.active = true;
                wordsMiniTapTheRightTime.SetActiveRecursively(true);
                break;
        }
    }

    /// <summary>
    /// Records each hint-word object that currently reports as active and turns it off, so
    /// RecoverWordsList can bring back exactly that set. Call it once before each recovery: a
    /// second call clears the list, and because the words are already hidden it records nothing.
    /// </summary>
    public void HideAllWordsTemp()
    {
        // The list holds only the latest hide; any earlier record that was not recovered is
        // dropped.
        HideWordsList.Clear();
        if (wordsSwipeMoveToDes.active)
        {
            HideWordsList.Add(wordsSwipeMoveToDes);
            wordsSwipeMoveToDes.SetActiveRecursively(false);
        }
        if (wordsSwipeToMove.active)
        {
            HideWordsList.Add(wordsSwipeToMove);
            wordsSwipeToMove.SetActiveRecursively(false);
        }
        if (wordsShootTheEnemy.active)
        {
            HideWordsList.Add(wordsShootTheEnemy);
            wordsShootTheEnemy.SetActiveRecursively(false);
        }
        if (wordsDrawYourGun.active)
        {
            HideWordsList.Add(wordsDrawYourGun);
            wordsDrawYourGun.SetActiveRecursively(false);
        }
        if (wordsBuyKnife.active)
        {
            HideWordsList.Add(wordsBuyKnife);
            wordsBuyKnife.SetActiveRecursively(false);
        }
        if (wordsKillTheEnemy.active)
        {
            HideWordsList.Add(wordsKillTheEnemy);
            wordsKillTheEnemy.SetActiveRecursively(false);
        }
        if (wordsPickDrop.active)
        {
            HideWordsList.Add(wordsPickDrop);
            wordsPickDrop.SetActiveRecursively(false);
        }
        if (wordsGetBlood.active)
        {
            HideWordsList.Add(wordsGetBlood);
            wordsGetBlood.SetActiveRecursively(false);
        }
        if (WordsUseBlood.active)
        {
            HideWordsList.Add(WordsUseBlood);
            WordsUseBlood.SetActiveRecursively(false);
        }
        if (wordsCallHorse.active)
        {
            HideWordsList.Add(wordsCallHorse);
            wordsCallHorse.SetActiveRecursively(false);
        }
        if (wordsGoToTheTown.active)
        {
            HideWordsList.Add(wordsGoToTheTown);
            wordsGoToTheTown.SetActiveRecursively(false);
        }
        // The Walk_ lines are UI_AnimationCtrl components, so the check and the hide go through
        // their GameObject.
        if (wordsThisWest.gameObject.active)
        {
            HideWordsList.Add(wordsThisWest.gameObject);
            wordsThisWest.gameObject.SetActiveRecursively(false);
        }
        if (wordsYouNotNew.gameObject.active)
        {
            HideWordsList.Add(wordsYouNotNew.gameObject);
            wordsYouNotNew.gameObject.SetActiveRecursively(false);
        }
        if (wordsButDuYou.gameObject.active)
        {
            HideWordsList.Add(wordsButDuYou.gameObject);
            wordsButDuYou.gameObject.SetActiveRecursively(false);
        }
        if (wordsAndWhat.gameObject.active)
        {
            HideWordsList.Add(wordsAndWhat.gameObject);
            wordsAndWhat.gameObject.SetActiveRecursively(false);
        }
        // This field is already a GameObject, so gameObject returns the same object.
        if (wordsMiniTapTheRightTime.active)
        {
            HideWordsList.Add(wordsMiniTapTheRightTime.gameObject);
            wordsMiniTapTheRightTime.gameObject.SetActiveRecursively(false);
        }
        if (wordsBuyWeapon.active)
        {
            HideWordsList.Add(wordsBuyWeapon.gameObject);
            wordsBuyWeapon.gameObject.SetActiveRecursively(false);
        }
        if (wordsMissionFailedClose.active)
        {
            HideWordsList.Add(wordsMissionFailedClose.gameObject);
            wordsMissionFailedClose.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Switches objectForScale and the hint container back on, reactivates each word recorded by
    /// HideAllWordsTemp, then empties the list. With an empty list only the two flags change. The
    /// root is not switched on here.
    /// </summary>
    public void RecoverWordsList()
    {       
        objectForScale.active = true;
        objectWordsHints.active = true;

        // Words are reactivated in the order they were recorded; each one is switched on
        // recursively.
        for (int i = 0; i < HideWordsList.Count; i++)
        {
            HideWordsList[i].SetActiveRecursively(true);
        }

        // Emptying the list means a second call in a row restores nothing.
        HideWordsList.Clear();
    }
  }
