/*
 * Runs the battle HUD for the two sides, P1 and P2. OnEnable loads each side's name and avatar
 * from the fighter config, using the IDs in GameManager, and resets the bars. Callers then send
 * values through SetHPP1/SetHPP2 and SetKIP1/SetKIP2, and Update moves each delay bar down toward
 * its current bar. ExcuteReadyFX and ActEndFight start coroutines that play an animator clip and
 * wait for it to finish. After that they either invoke a callback or push the win or lose popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using AFramework;
using AFramework.UI;

public class BattleMenuSingleton : SingletonMono<BattleMenu>
{

}
public class BattleMenu : BaseUIMenu
{
	/// <summary>
	/// Both accessors return SingletonMono&lt;BattleMenu&gt;.instance, so other code reaches this
	/// HUD without holding a reference to it.
	/// </summary>
	public static BattleMenu instance { get { return SingletonMono<BattleMenu>.instance; } }
	public static BattleMenu I { get { return instance; } }
	[SerializeField]
	public Image P1Avatar;
	[SerializeField]
	public Image P1DelayHP;
	[SerializeField]
	public Image P1CurrentHP;
	[SerializeField]
	public TextMeshProUGUI P1Name;
	[SerializeField]
	public TextMeshProUGUI P1KiText;

	[Space(20)]
	[SerializeField]
	public Image P2Avatar;
	[SerializeField]
	public Image P2DelayHP;
	[SerializeField]
	public Image P2CurrentHP;
	[SerializeField]
	public TextMeshProUGUI P2Name;
	[SerializeField]
	public TextMeshProUGUI P2KiText;

	[Space(20)]
	[SerializeField]
	public Animator VFX_Fight;
	[SerializeField]
	public Animator VFX_KO;
	[SerializeField]
	public Animator VFX_Win;
	[SerializeField]
	public Animator VFX_Lose;
	[SerializeField]
	public Button PauseButton;
	[SerializeField]
	public HitCountEffect[] HitCounts;
	/// <summary>
	/// Seconds after the last SetHP call before the delay bar starts to drain. The mLastTime fields
	/// count down from this value in Update and go below zero once it has passed.
	/// </summary>
	float DelayTime = 0.8f;
	float mLastTimeP1 = 0;
	float mLastTimeP2 = 0;
	private void Start()
	{
		PauseButton.onClick.AddListener(() =>
		{
			BattleManager.I.OnPause();
			CanvasManager.Push($"Popup/PausePopup");
		});
	}
	public override void Init(object[] initParams)
	{
		base.Init(initParams);
	}

	/// <summary>
	/// Runs each time the menu is shown. All effects are hidden, both bars are reset to full, and
	/// the ki text shows "50%" until SetKIP1/SetKIP2 is called.
	/// </summary>
	private void OnEnable()
	{
		VFX_Fight.gameObject.SetActive(false);
		VFX_KO.gameObject.SetActive(false);
		VFX_Win.gameObject.SetActive(false);
		VFX_Lose.gameObject.SetActive(false);

		ConfigFighterRecord fighterP1 = ConfigDataManager.configFighter.GetRecord(GameManager.I.P1FighterID);
		P1Name.text = fighterP1.name;
		P1Avatar.sprite = Resources.Load<Sprite>($"Avatar/{fighterP1.image}");
		P1Avatar.preserveAspect = true;
		P1DelayHP.fillAmount = 1;
		P1CurrentHP.fillAmount = 1;
		P1KiText.text = "50%";

		ConfigFighterRecord fighterP2 = ConfigDataManager.configFighter.GetRecord(GameManager.I.P2FighterID);
		P2Name.text = fighterP2.name;
		P2Avatar.sprite = Resources.Load<Sprite>($"Avatar/{fighterP2.image}");
		P2Avatar.preserveAspect = true;
		P2DelayHP.fillAmount = 1;
		P2CurrentHP.fillAmount = 1;
		P2KiText.text = "50%";

		PauseButton.gameObject.SetActive(false);
	}

	private void Update()
	{
		// Delay HP
		mLastTimeP1 -= Time.deltaTime;
		if (mLastTimeP1 < 0)
		{
			// The bar loses 0.001 of fill per frame, so the speed depends on frame rate; at 60 fps
			// it drops 0.06 per second. Max stops it at the current HP bar, so it never falls
			// below it.
			P1DelayHP.fillAmount = Mathf.Max(P1CurrentHP.fillAmount, P1DelayHP.fillAmount - 0.001f);
		}
		mLastTimeP2 -= Time.deltaTime;
		if (mLastTimeP2 < 0)
		{
			P2DelayHP.fillAmount = Mathf.Max(P2CurrentHP.fillAmount, P2DelayHP.fillAmount - 0.001f);
		}
	}

	public void SetHPP1(float amount)
	{
		// The delay bar snaps to the old current value only when HP went up or the previous delay
		// has run out. A hit that lands inside DelayTime leaves the delay bar where it is, so a
		// combo shows its total loss. For example: delay 1.0, current 0.8, timer still running,
		// and a hit to 0.6 keeps delay at 1.0. After 0.8 s it drains from 1.0 to 0.6.
		if (P1CurrentHP.fillAmount > P1DelayHP.fillAmount || mLastTimeP1 < 0)
		{
			P1DelayHP.fillAmount = P1CurrentHP.fillAmount;
		}
		P1CurrentHP.fillAmount = amount;
		mLastTimeP1 = DelayTime;
	}
	public void SetHPP2(float amount)
	{
		if (P2CurrentHP.fillAmount > P2DelayHP.fillAmount || mLastTimeP2 < 0)
		{
			P2DelayHP.fillAmount = P2CurrentHP.fillAmount;
		}
		P2CurrentHP.fillAmount = amount;
		mLastTimeP2 = DelayTime;
	}
	public void SetKIP1(float ki)
	{
		// The cast truncates, so 49.9 is shown as "49%".
		P1KiText.text = $"{(int)ki}%";
	}
	public void SetKIP2(float ki)
	{
		P2KiText.text = $"{(int)ki}%";
	}

	public void ExcuteReadyFX(System.Action callback)
	{
		StartCoroutine(ReadyFX(callback));
	}

	IEnumerator ReadyFX(System.Action callback)
	{
		VFX_Fight.gameObject.SetActive(true);
		VFX_Fight.Play("VFX_Fight_UI");
		// Waits for the length of the clip now on layer 0, plus 0.5 s. The clip-info array is read
		// at index 0, so Play must have put a clip on that layer.
		yield return new WaitForSeconds(VFX_Fight.GetCurrentAnimatorClipInfo(0)[0].clip.length + 0.5f);
		VFX_Fight.gameObject.SetActive(false);

		// Callback may be null.
		callback?.Invoke();
	}

	// New npc fight to P1
	public void UpdateNewNPC()
	{
		ConfigFighterRecord fighterP2 = ConfigDataManager.configFighter.GetRecord(GameManager.I.P2FighterID);
		P2Name.text = fighterP2.name;
		P2Avatar.sprite = Resources.Load<Sprite>($"Avatar/{fighterP2.image}");
	}
	public void ActEndFight(bool isPlayerWin)
	{
		// The pause button is hidden before either ending sequence starts.
		PauseButton.gameObject.SetActive(false);
		if (isPlayerWin)
		{
			StartCoroutine(ActPlayerWin());
		}
		else
		{
			StartCoroutine(ActNPCWin());
		}
	}
	IEnumerator ActPlayerWin()
	{
		// During KO the camera shows P2, then it shows P1 for the win banner. Each stage waits at
		// least 2 s, even when its clip is shorter.
		BattleCamera.I.ShowOnlyP2();

		VFX_KO.gameObject.SetActive(true);
		VFX_KO.Play("VFX_K_O_UI");
		yield return new WaitForSeconds(Mathf.Max(2, VFX_KO.GetCurrentAnimatorClipInfo(0)[0].clip.length));
		VFX_KO.gameObject.SetActive(false);

		BattleCamera.I.ShowOnlyP1();
		VFX_Win.gameObject.SetActive(true);
		VFX_Win.Play("VFX_YouWin_UI");
		yield return new WaitForSeconds(Mathf.Max(2, VFX_Win.GetCurrentAnimatorClipInfo(0)[0].clip.length));
		VFX_Win.gameObject.SetActive(false);

		CanvasManager.Push($"Popup/WinPopup");
	}
	IEnumerator ActNPCWin()
	{
		BattleCamera.I.ShowOnlyP1();

		VFX_KO.gameObject.SetActive(true);
		VFX_KO.Play("VFX_K_O_UI");
		yield return new WaitForSeconds(Mathf.Max(2, VFX_KO.GetCurrentAnimatorClipInfo(0)[0].clip.length));
		VFX_KO.gameObject.SetActive(false);

		BattleCamera.I.ShowOnlyP2();
		VFX_Lose.gameObject.SetActive(true);
		VFX_Lose.Play("VFX_YouLose_UI");
		yield return new WaitForSeconds(Mathf.Max(2, VFX_Lose.GetCurrentAnimatorClipInfo(0)[0].clip.length));
		VFX_Lose.gameObject.SetActive(false);

		// In SURVIVAL, a loss still leads to WinPopup when CanReborn is false and GetDefeatNumber
		// is above zero. Every other loss pushes LosePopup.
		if (Singleton<GameData>.I.CurrentGameMode == GameMode.SURVIVAL && !BattleManager.I.CanReborn() && BattleManager.I.GetDefeatNumber() > 0)
		{
			CanvasManager.Push($"Popup/WinPopup");
		}
		else
		{
			CanvasManager.Push($"Popup/LosePopup");
		}
	}

	public void ActReborn()
	{

	}

	public void OnHitCount(bool left)
	{
		// True uses HitCounts[0] and false uses HitCounts[1], so the array needs at least two
		// entries.
		if (left)
			HitCounts[0].SetHit();
		else
			HitCounts[1].SetHit();
	}
}
