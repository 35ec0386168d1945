/*
 * Turns the tutorial overlay's state into one line of text every frame. LateUpdate checks which
 * prompt objects on the linked UI_Common_Tutorial are active and maps each to a fixed English
 * sentence. It keeps only the last active line of the four-line intro and appends a hint for where
 * the finger points in the current step. The label is blank while the tutorial object is inactive.
 * uiTutorial must be assigned before the first LateUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

//教学遮罩的文字：教学界面上显示着的提示文字，和手指指着的按钮，合成一行显示（没有美术时，代替预制体里写着字的图片）
public class UI_Common_TutorialCaption : MonoBehaviour
{
	public UI_Common_Tutorial uiTutorial;
	public UILabel labelCaption;

	void Awake()
	{
		// Created in Awake so it exists before the first LateUpdate writes to it.
		labelCaption = UIBuild.Label(transform, "Tutorial_Caption", "");
	}

	void LateUpdate()
	{
		// LateUpdate runs after every Update, so it reads the tutorial state as changed during
		// this frame.
		labelCaption.text = uiTutorial.gameObject.active ? GetCaption() : "";
	}

	string GetCaption()
	{
		// Sentences are joined in this fixed order, not in the order they became visible.
		List<string> words = new List<string>();
		AddWords(words, uiTutorial.wordsSwipeMoveToDes, "Move to the marked place ahead.");
		AddWords(words, uiTutorial.wordsSwipeToMove, "Swipe the left side of the screen to move.");
		AddWords(words, uiTutorial.wordsSwipeToLook, "Swipe the right side to look around.");
		AddWords(words, uiTutorial.wordsShootTheEnemy, "Shoot the enemy!");
		AddWords(words, uiTutorial.wordsDrawYourGun, "Tap the shoot button to draw your gun and fire.");
		AddWords(words, uiTutorial.wordsReload, "Reload when the clip is empty.");
		AddWords(words, uiTutorial.wordsBuyKnife, "Out of bullets! Get a knife in the store.");
		AddWords(words, uiTutorial.wordsKillTheEnemy, "Walk up to the enemy and kill him with your knife!");
		AddWords(words, uiTutorial.wordsPickDrop, "Pick up what he dropped.");
		AddWords(words, uiTutorial.wordsGetBlood, "You are hurt. Open the map to use a blood vial.");
		AddWords(words, uiTutorial.WordsUseBlood, "Use a blood vial.");
		AddWords(words, uiTutorial.wordsCallHorse, "Call your horse.");
		AddWords(words, uiTutorial.wordsGoToTheTown, "Ride to the town ahead!");
		AddWords(words, uiTutorial.wordsMiniTapTheRightTime, "Tap at the right time!");
		AddWords(words, uiTutorial.wordsBuyWeapon, "Buy a better weapon.");
		AddWords(words, uiTutorial.wordsMissionFailedClose, "Close this window.");
		//进城的四句话一句接一句：新的一句出现时上一句淡出，只显示最后出现的那句
		string line = null;
		// Each call overwrites the last, e.g. with the first and third active, line ends as the
		// third sentence.
		line = AnimatedWords(line, uiTutorial.wordsThisWest, "This is the West.");
		line = AnimatedWords(line, uiTutorial.wordsYouNotNew, "You are not new here.");
		line = AnimatedWords(line, uiTutorial.wordsButDuYou, "But do you remember who you are,");
		line = AnimatedWords(line, uiTutorial.wordsAndWhat, "and what you came here for?");
		if (line != null)
		{
			words.Add(line);
		}

		string finger = GetFingerTarget(uiTutorial.GetCurStep());
		// The hint needs both a target for the step and the finger object shown.
		if (finger != null && uiTutorial.objectFinger.active)
		{
			words.Add("[" + finger + "]");
		}
		// The second finger is described only once its position tween has stopped.
		if (uiTutorial.objectFinger2.active && !uiTutorial.fingerTweenPosition2.enabled)
		{
			words.Add("[tap HUD_Sprint]");
		}
		// With nothing active, Join returns an empty string.
		return string.Join(" ", words.ToArray());
	}

	static void AddWords(List<string> words, GameObject go, string text)
	{
		// A null object counts as hidden.
		if (go != null && go.active)
		{
			words.Add(text);
		}
	}

	/// <summary>
	/// Returns text when the animated object is active; otherwise line passes through unchanged.
	/// </summary>
	static string AnimatedWords(string line, UI_AnimationCtrl words, string text)
	{
		return (words != null && words.gameObject.active) ? text : line;
	}

	//手指指着的地方
	static string GetFingerTarget(TutorialStep step)
	{
		switch (step)
		{
			case TutorialStep.SwipeMoveToDes:
			case TutorialStep.RidingHorse:
				return "joystick up";
			case TutorialStep.ShootTheEnemy:
				return "tap HUD_Shoot";
			case TutorialStep.ClickStore:
				return "tap HUD_Store";
			case TutorialStep.ShopClickWeapon:
				return "tap Shop_Tab_Weapon";
			case TutorialStep.ShopScrollWeapon:
				// The hint index is the knife's position in the weapon shop list, e.g. knife third
				// gives Shop_Item_2; with no knife there is no hint.
				List<ShopItem> items = ShopItems.GetItems(ShopWindow.Weapon);
				for (int i = 0; i < items.Count; i++)
				{
					if (items[i].weaponType == WeaponType.Knife)
					{
						return "scroll to the knife: tap Shop_Item_" + i;
					}
				}
				return null;
			case TutorialStep.ShopWaitingClickBuy:
				return "tap Shop_Equip";
			case TutorialStep.ShopWaitingClickBack:
				return "tap Shop_Back";
			case TutorialStep.UpgradWeapon:
				return "tap Shop_Upgrade";
			case TutorialStep.PickdedBlood:
				return "tap HUD_Map";
			case TutorialStep.MapClickUse:
				return "tap Pack_BloodVial_buttonUse";
			case TutorialStep.MapClickBack:
				return "tap Map_Back";
			case TutorialStep.CallHorse:
				return "tap HUD_Horse";
			case TutorialStep.QuickDraw_MoveLeft:
				return "joystick left";
			case TutorialStep.QuickDraw_MoveRight:
				return "joystick right";
			case TutorialStep.Dart_MoveTop:
				return "swipe up";
		}
		// Steps not listed have no finger hint.
		return null;
	}
}
