/*
 * Shows text in a label, then hides it. PlayDisappearAni sets the text and a deadline on the
 * real-time clock, and Update hides the label once that deadline passes.
 */
using UnityEngine;

//屏幕中间的文字提示：显示一段时间后消失
public class UI_WordsHints : MonoBehaviour
{
	public UILabel labelWords;

	/// <summary>
	/// Below zero means no hide is pending.
	/// </summary>
	float hideTime = -1f;

	void Awake()
	{
		if(labelWords == null){
			labelWords = UIBuild.Label(transform, "WordsHints_Label", "");
		}
		labelWords.gameObject.active = false;
	}

	public void PlayDisappearAni(string words)
	{
		PlayDisappearAni(words, 2f);
	}

	public void PlayDisappearAni(string words, float showTime)
	{
		gameObject.active = true;
		labelWords.text = words;
		labelWords.gameObject.active = true;
		hideTime = Time.realtimeSinceStartup + showTime;
	}

	void Update()
	{
		if(hideTime > 0f && Time.realtimeSinceStartup >= hideTime){
			hideTime = -1f;
			labelWords.gameObject.active = false;
		}
	}
}
