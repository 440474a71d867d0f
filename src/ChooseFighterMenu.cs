/*
 * Fighter select screen. Awake restores the last selected fighter and builds the grid once, tying
 * slot i to configFighter.records[i]. Init resets the selection each time the menu is shown.
 * Clicks pick P1 until SelectButton is pressed. SelectButton locks P1 and picks P2 automatically,
 * and later clicks replace P2. FightButton writes both IDs to GameManager and pushes PreBattle,
 * while BackButton undoes the P2 step or returns to GameModeMenu. Refresh greys out locked
 * fighters and runs again whenever GameData raises its unlock event.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using AFramework;
using AFramework.UI;

public class FighterChooseAvatar : BaseUIComp
{
	public Button AvatarBG;
	public Image FighterAvatar;
	public Image SelectedImage;
	public Image CommingSoonImage;
}

public class ChooseFighterMenu : BaseUIMenu
{
	[SerializeField]
	public FighterChooseAvatar[] Fighter;
	[SerializeField]
	public Button SelectButton;
	[SerializeField]
	public Button FightButton;
	[SerializeField]
	public Button BackButton;
	[SerializeField]
	public Transform P1;
	[SerializeField]
	public Image P1Avatar;
	[SerializeField]
	public TextMeshProUGUI P1NameText;
	[SerializeField]
	public Transform P2;
	[SerializeField]
	public Image P2Avatar;
	[SerializeField]
	public TextMeshProUGUI P2NameText;
	[SerializeField]
	public Sprite[] FighterSelectBackground;
	/// <summary>
	/// DoneSelectP1 is false while P1 is being chosen. P2FighterID of -1 means nothing is chosen,
	/// and the selection checks below test for IDs above zero.
	/// </summary>
	bool DoneSelectP1 = false;
	int P1FighterID = 1;
	int P2FighterID = -1;
	/// <summary>
	/// Starts at 2 and increases on every Init, so the pack popup check (% 3 == 0) passes on the
	/// 2nd, 5th, 8th, and so on visit.
	/// </summary>
	int mVisitCount = 2;

	private void Awake()
	{
		P1FighterID = Singleton<GameData>.I.LastSelectFighter;

		InitUI();
	}

	private void OnEnable()
	{
		// The handler is only subscribed while the menu is enabled and is removed in OnDisable.
		GameData.EventOnCharacterUnlocked += Refresh;
	}
	private void OnDisable()
	{
		GameData.EventOnCharacterUnlocked -= Refresh;
	}

	public override void Init(object[] initParams)
	{
		base.Init(initParams);

		if (!Singleton<GameData>.I.IsUnlockedFighter(P1FighterID))
		{
			// If the stored fighter is locked, P1 falls back to the first unlocked fighter. This
			// needs GetUnlockedFighters to be non-empty.
			P1FighterID = Singleton<GameData>.I.GetUnlockedFighters()[0];
		}
		P2FighterID = -1;
		DoneSelectP1 = false;

		SelectButton.gameObject.SetActive(true);
		FightButton.gameObject.SetActive(false);

		P1.gameObject.SetActive(false);
		P2.gameObject.SetActive(false);

		for (var i = 0; i < Fighter.Length; i++)
		{
			Fighter[i].SelectedImage.gameObject.SetActive(false);
			Fighter[i].FighterAvatar.material = null;
			// Interactivity is restored here because SelectButton disables the slot that P1 is
			// using.
			Fighter[i].AvatarBG.interactable = true;
		}

		ConfigFighterRecord fighter = ConfigDataManager.configFighter.GetRecord(P1FighterID);
		P1.gameObject.SetActive(true);
		P1Avatar.sprite = Resources.Load<Sprite>($"AvatarFull/{fighter.image}");
		P1Avatar.preserveAspect = true;
		P1NameText.text = fighter.name;
		// GetRecordIndex turns an ID into the same slot index that InitUI assigned.
		Fighter[ConfigDataManager.configFighter.GetRecordIndex(P1FighterID)].SelectedImage.gameObject.SetActive(true);

		// These modes skip choosing P2. Fight is shown right away, and P2FighterID stays -1, so
		// FightButton picks a random opponent.
		if (Singleton<GameData>.I.CurrentGameMode == GameMode.ARCADE ||
			Singleton<GameData>.I.CurrentGameMode == GameMode.SURVIVAL)
		{
			SelectButton.gameObject.SetActive(false);
			FightButton.gameObject.SetActive(true);
			P2.gameObject.SetActive(false);
		}
		if (mVisitCount % 3 == 0 && Singleton<GameData>.instance.LastSelectFighter >= 0 && Singleton<GameData>.instance.GetUnlockedFighters().Length < ConfigDataManager.availableFighters.Length)
		{
			CanvasManager.Push($"Popup/UniversalPackPopup");
		}
		mVisitCount++;
		SingletonMono<AFramework.Ads.AdsManager>.I.ShowBanner();
	}

	public void Refresh()
	{
		int j = 0;
		for (var i = 0; i < ConfigDataManager.configFighter.records.Count; i++)
		{
			if (Singleton<GameData>.I.IsUnlockedFighter(ConfigDataManager.configFighter.records[i].id))
			{
				Fighter[i].FighterAvatar.color = Color.white;
				// Unlocked slots move to the front in config order, and locked slots are not
				// moved. Fighter must have at least records.Count entries.
				Fighter[i].transform.SetSiblingIndex(j++);
				Fighter[i].AvatarBG.image.sprite = FighterSelectBackground[1];
			}
			else
			{
				Fighter[i].FighterAvatar.color = Color.gray;
				Fighter[i].AvatarBG.image.sprite = FighterSelectBackground[0];
			}
		}
	}

	void InitUI()
	{
		var numFighter = ConfigDataManager.configFighter.records.Count;
		for (var i = 0; i < Fighter.Length; i++)
		{
			if (i < numFighter)
			{
				var fighterConfig = ConfigDataManager.configFighter.records[i];
				var fighterID = fighterConfig.id;
				// Copied into locals so each listener captures the values of its own slot.
				int uiIndex = i;
				Fighter[i].FighterAvatar.sprite = Resources.Load<Sprite>($"Avatar/{fighterConfig.image}");
				Fighter[i].CommingSoonImage.gameObject.SetActive(false);
				Fighter[i].AvatarBG.onClick.AddListener(() =>
				{
					if (Singleton<GameData>.I.IsUnlockedFighter(fighterID))
					{
						ConfigFighterRecord fighterRecord = ConfigDataManager.configFighter.GetRecord(fighterID);
						// After Select, clicks replace P2 and clear the highlight of the previous
						// P2. P1's slot is not clickable at this point.
						if (DoneSelectP1)
						{
							P2.gameObject.SetActive(true);
							P2Avatar.sprite = Resources.Load<Sprite>($"AvatarFull/{fighterRecord.image}");
							P2Avatar.preserveAspect = true;
							P2NameText.text = fighterRecord.name;

							if (P2FighterID > 0)
							{
								Fighter[ConfigDataManager.configFighter.GetRecordIndex(P2FighterID)].SelectedImage.gameObject.SetActive(false);
							}
							P2FighterID = fighterID;
							Fighter[uiIndex].SelectedImage.gameObject.SetActive(true);
						}
						else
						{
							P1.gameObject.SetActive(true);
							P1Avatar.sprite = Resources.Load<Sprite>($"AvatarFull/{fighterRecord.image}");
							P1Avatar.preserveAspect = true;
							P1NameText.text = fighterRecord.name;

							if (P1FighterID > 0)
							{
								Fighter[ConfigDataManager.configFighter.GetRecordIndex(P1FighterID)].SelectedImage.gameObject.SetActive(false);
							}
							P1FighterID = fighterID;
							Fighter[uiIndex].SelectedImage.gameObject.SetActive(true);
						}
					}
					else
					{
						switch (fighterConfig.price_type)
						{
							// Clicking a locked fighter priced in ZENIE or DIAMOND opens
							// BuyFighterPopup with its ID. Any other price type is only logged.
							case CurrencyType.ZENIE:
							case CurrencyType.DIAMOND:
								CanvasManager.Push($"Popup/BuyFighterPopup", fighterID);
								break;
							default:
								Debug.LogError($"Unknow price type {fighterConfig.price_type}");
								break;
						}
					}
				});
			}
			else
			{
				Fighter[i].gameObject.SetActive(false);
			}
		}

		Refresh();

		SelectButton.onClick.AddListener(() =>
		{
			if (P1FighterID > 0)
			{
				int indexP1 = ConfigDataManager.configFighter.GetRecordIndex(P1FighterID);
				Fighter[indexP1].SelectedImage.gameObject.SetActive(false);

				SelectButton.gameObject.SetActive(false);
				FightButton.gameObject.SetActive(true);

				Fighter[indexP1].AvatarBG.interactable = false;

				DoneSelectP1 = true;
				var fs = Singleton<GameData>.I.GetUnlockedFighters();

				// For example, with unlocked [3,5]: P1=3 gives P2=5, and P1=5 gives P2=3. If only
				// one fighter is unlocked, GameManager.RandomFighter picks P2.
				if (P1FighterID == fs[0])
				{
					P2FighterID = fs.Length > 1 ? fs[1] : GameManager.RandomFighter(true, P1FighterID);
				}
				else
				{
					P2FighterID = fs[0];
				}

				ConfigFighterRecord fighter = ConfigDataManager.configFighter.GetRecord(P2FighterID);
				P2.gameObject.SetActive(true);
				P2Avatar.sprite = Resources.Load<Sprite>($"AvatarFull/{fighter.image}");
				P2Avatar.preserveAspect = true;
				P2NameText.text = fighter.name;
				int indexP2 = ConfigDataManager.configFighter.GetRecordIndex(P2FighterID);
				Fighter[indexP2].SelectedImage.gameObject.SetActive(true);
			}
		});

		FightButton.onClick.AddListener(() =>
		{
			if (P2FighterID == -1)
			{
				P2FighterID = GameManager.RandomFighter(true, P1FighterID);
			}
			FightButton.gameObject.SetActive(false);
			GameManager.I.P1FighterID = P1FighterID;
			GameManager.I.P2FighterID = P2FighterID;
			// PreBattle is pushed before this menu pops itself.
			CanvasManager.Push("PreBattle", null);
			Pop();
		});

		BackButton.onClick.AddListener(() =>
		{
			// During the P2 step, Back restores P1's highlight and clickability and clears P2's
			// highlight; otherwise it leaves the screen.
			if (DoneSelectP1)
			{
				int indexP1 = ConfigDataManager.configFighter.GetRecordIndex(P1FighterID);
				Fighter[indexP1].SelectedImage.gameObject.SetActive(true);
				Fighter[indexP1].AvatarBG.interactable = true;

				int indexP2 = ConfigDataManager.configFighter.GetRecordIndex(P2FighterID);
				Fighter[indexP2].SelectedImage.gameObject.SetActive(false);
				DoneSelectP1 = false;

				P2.gameObject.SetActive(false);

				SelectButton.gameObject.SetActive(true);
				FightButton.gameObject.SetActive(false);
			}
			else
			{
				CanvasManager.Push("GameModeMenu");
				Pop();
			}
		});
	}
}
