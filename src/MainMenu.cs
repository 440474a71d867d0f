/*
 * Main menu. Start opens GameModeMenu, Shop opens the pack popup, and RemoveAds starts a purchase.
 * Init shows the shop only while some fighters are still locked, and it hides the banner.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using AFramework;
using AFramework.UI;

public class MainMenu : BaseUIMenu
{
	[SerializeField]
	private Button StartButton;
	[SerializeField]
	private Button ShopButton;
	[SerializeField]
	private Button DailyTask;
	[SerializeField]
	private Button FreeSpin;
	[SerializeField]
	private Button FreeFighter;
	[SerializeField]
	private Button SettingButton;
	[SerializeField]
	private Button RemoveAds;

	private void Start()
	{
		StartButton.onClick.AddListener(() =>
		{
			CanvasManager.Push("GameModeMenu", null);
			Pop();
		});
		ShopButton.onClick.AddListener(() =>
		{
			CanvasManager.Push($"Popup/UniversalPackPopup");
		});
		RemoveAds.onClick.AddListener(() =>
		{
			SingletonMono<GameIAP>.instance.PurchaseItem("com.fenlelin.removeads", UpdateRemoveAds);
		});
	}

	/// <summary>
	/// Ignores both arguments and reads IsAdsRemoved directly, so Init can reuse it with
	/// placeholder values.
	/// </summary>
	private void UpdateRemoveAds(bool result, string message)
	{
		RemoveAds.gameObject.SetActive(!SingletonMono<AFramework.Ads.AdsManager>.I.IsAdsRemoved());
	}

	public override void Init(object[] initParams)
	{
		base.Init(initParams);
		ShopButton.gameObject.SetActive(Singleton<GameData>.instance.GetUnlockedFighters().Length < ConfigDataManager.availableFighters.Length);
		UpdateRemoveAds(false, string.Empty);
		SingletonMono<AFramework.Ads.AdsManager>.I.HideBanner();
	}
}
