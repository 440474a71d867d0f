/*
 * Lets the player choose a game mode and difficulty. Awake copies the current values from GameData
 * into local fields, labels each button from its index cast to GameMode, and wires the listeners.
 * Choices stay local until Next writes them back to GameData and pushes ChooseFighter; Back
 * returns to MainMenu without saving. OnSelectMode moves the highlight to the chosen button, then
 * calls OnSelectDifficult, which refreshes the difficulty label and the reward display.
 */
using AFramework;
using AFramework.UI;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameModeMenu : BaseUIMenu
{
	[SerializeField]
	private Button[] ModeButton;
	[SerializeField]
	private TextMeshProUGUI[] ModeButtonText;

	[Space(20)]
	[SerializeField]
	private Button DifficultButton;

	[Space(20)]
	[SerializeField]
	private TextMeshProUGUI ModeName;
	[SerializeField]
	private TextMeshProUGUI DifficultButtonText;
	[SerializeField]
	private TextMeshProUGUI ModeDescription;
	[SerializeField]
	private TextMeshProUGUI ModeRewardText;
	[SerializeField]
	private Image ModeRewardImage;
	[SerializeField]
	private Button BackButton;
	[SerializeField]
	private Button NextButton;

	private GameMode mCurrentGameMode;
	private GameDifficult mCurrentDifficult;

	private void Awake()
	{
		mCurrentGameMode = Singleton<GameData>.I.CurrentGameMode;
		mCurrentDifficult = Singleton<GameData>.I.CurrentDifficulty;

		for (var i = 0; i < ModeButton.Length; i++)
		{
			// Button i stands for GameMode value i, so ModeButton and ModeButtonText must follow
			// the enum order.
			var mode = (GameMode)i;
			ModeButtonText[i].text = mode.ToString();
			// Every button starts with sprite 0; Init then highlights the current mode through
			// OnSelectMode.
			ModeButton[i].image.sprite = SingletonMono<GlobalInfo>.I.GameModeButtonSprite[0];
			ModeButtonText[i].color = SingletonMono<GlobalInfo>.I.GameModeTextColor[mCurrentGameMode == mode ? 1 : 0];
			ModeButton[i].onClick.AddListener(() => OnSelectMode(mode));
		}

		DifficultButton.onClick.AddListener(() =>
		{
			// Cycles 0→1→2→0, which requires GameDifficult to have three values in that order.
			int index = (int)mCurrentDifficult + 1;
			index %= 3;
			OnSelectDifficult((GameDifficult)index);
		});

		NextButton.onClick.AddListener(() =>
		{
			Singleton<GameData>.I.CurrentGameMode = mCurrentGameMode;
			Singleton<GameData>.I.CurrentDifficulty = mCurrentDifficult;

			CanvasManager.Push("ChooseFighter", null);
			Pop();
		});

		BackButton.onClick.AddListener(() =>
		{
			CanvasManager.Push("MainMenu", null);
			Pop();
		});
	}

	public override void Init(object[] initParams)
	{
		base.Init(initParams);
		OnSelectMode(mCurrentGameMode);
		SingletonMono<AFramework.Ads.AdsManager>.I.ShowBanner();
	}

	private void OnSelectMode(GameMode newMode)
	{
		// The old button is reset before the new one is set. When the mode is unchanged, the same
		// button therefore ends up highlighted.
		ModeButton[(int)mCurrentGameMode].interactable = true;
		ModeButton[(int)mCurrentGameMode].image.sprite = SingletonMono<GlobalInfo>.I.GameModeButtonSprite[0];
		ModeButtonText[(int)mCurrentGameMode].color = SingletonMono<GlobalInfo>.I.GameModeTextColor[0];

		ModeButton[(int)newMode].interactable = false;
		ModeButton[(int)newMode].image.sprite = SingletonMono<GlobalInfo>.I.GameModeButtonSprite[1];
		ModeButtonText[(int)newMode].color = SingletonMono<GlobalInfo>.I.GameModeTextColor[1];
		mCurrentGameMode = newMode;
		OnSelectDifficult(mCurrentDifficult);

		ModeName.text = mCurrentGameMode.ToString() + " MODE";
		ModeDescription.text = SingletonMono<GlobalInfo>.I.GetConfigGameMode(mCurrentGameMode).Description;
	}

	private void OnSelectDifficult(GameDifficult newDifficulty)
	{
		// TRAINING hides the difficulty button.
		DifficultButton.gameObject.SetActive(mCurrentGameMode != GameMode.TRAINING);
		if (DifficultButton.gameObject.activeSelf)
		{
			DifficultButtonText.text = "Difficulty: " + newDifficulty.ToString();
		}
		var rewardConfigs = SingletonMono<GlobalInfo>.I.GetConfigGameMode(mCurrentGameMode).Rewards;

		if (rewardConfigs.Length > 0)
		{
			ModeRewardText.gameObject.SetActive(true);
			// Rewards are indexed by difficulty, so a mode with rewards needs one entry per
			// difficulty. SURVIVAL shows "x???" instead of an amount.
			ModeRewardText.text = "x" + (mCurrentGameMode == GameMode.SURVIVAL ? "???" : rewardConfigs[(int)newDifficulty]._Amount.ToString());

			switch (rewardConfigs[(int)newDifficulty]._Type)
			{
				case RewardType.CHARACTER:
					ModeRewardImage.sprite = null;
					break;
				default:
					// RewardIcon is indexed by the reward type's enum value; CHARACTER rewards
					// clear the image instead.
					ModeRewardImage.sprite = SingletonMono<GlobalInfo>.I.RewardIcon[(int)rewardConfigs[(int)newDifficulty]._Type];
					break;
			}
		}
		else
		{
			ModeRewardText.gameObject.SetActive(false);
		}

		mCurrentDifficult = newDifficulty;
	}
}
