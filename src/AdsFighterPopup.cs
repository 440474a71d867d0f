/*
 * Shows the WatchedAds count on a bar and as text out of 45, and closes itself with Pop when
 * ButtonOk is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using AFramework;

public class AdsFighterPopup : PopupBase
{
	public Button ButtonOk;
	public Image ProgressBar;
	public Text ProgressBarText;


	public override void Init(object[] initParams)
	{
		ProgressBar.fillAmount = Singleton<GameData>.I.WatchedAds() / 45f;
		ProgressBarText.text = $"{Singleton<GameData>.I.WatchedAds()}/45";
		ButtonOk.onClick.AddListener(() =>
		{
			Pop();
		});
	}
}
