using System.Collections;
using AFramework;
using AFramework.UI;
using UnityEngine;

/// <summary>
/// Sets up a battle between the player (P1) and the computer (P2) on a map, and keeps the score of
/// a survival run.
/// </summary>
public class BattleManager : SingletonMono<BattleManager>
{
    public string PlayerPrefab = "Fighters/Player";
    public string NpcPrefab = "Fighters/Npc";
    /// <summary>Seconds a beaten survival opponent lies down before the next one comes.</summary>
    public float NewEnemyDelay = 2f;
    /// <summary>How many times the player may be brought back in one run.</summary>
    public int MaxReborn = 1;

    public PlayerControl Player { get; private set; }
    public NpcControl Npc { get; private set; }
    public bool IsBattleEnd { get; private set; }
    public bool IsPlayerWin { get; private set; }

    private MapInfo mMap;
    private int mDefeatNumber;
    private int mRebornCount;

    public void StartBattle()
    {
        var gameManager = SingletonMono<GameManager>.I;
        Singleton<GameData>.I.LastSelectFighter = gameManager.P1FighterID;
        mDefeatNumber = 0;
        mRebornCount = 0;
        IsBattleEnd = false;

        var maps = ConfigDataManager.configBattleMap.records;
        mMap = Instantiate(Resources.Load<MapInfo>(maps[Random.Range(0, maps.Count)].prefab));
        CanvasManager.Push("BattleMenu");

        Player = Instantiate(Resources.Load<PlayerControl>(PlayerPrefab));
        Player.transform.position = mMap.P1Spawn.position;
        Npc = CreateNpc(gameManager.P2FighterID);
        Player._opponent = Npc;
        Player.InitFighter(LoadLevels(gameManager.P1FighterID));

        BattleMenu.instance.ExcuteReadyFX(() =>
        {
            Player.StartFight();
            Npc.StartFight();
            BattleMenu.instance.PauseButton.gameObject.SetActive(true);
        });
    }

    private NpcControl CreateNpc(int fighterId)
    {
        var npc = Instantiate(Resources.Load<NpcControl>(NpcPrefab));
        npc.transform.position = mMap.P2Spawn.position;
        npc._opponent = Player;
        npc.InitFighter(LoadLevels(fighterId));
        return npc;
    }

    private static CharacterInfo[] LoadLevels(int fighterId)
    {
        var levels = ConfigDataManager.configFighter.GetRecord(fighterId).GetLevelData();
        return System.Array.ConvertAll(levels, path => Resources.Load<CharacterInfo>(path.Trim()));
    }

    /// <summary>
    /// The battle is over: the loser has fallen and the winner stands.
    /// </summary>
    public void BattleEnd(bool isPlayerWin)
    {
        IsBattleEnd = true;
        IsPlayerWin = isPlayerWin;
    }

    /// <summary>
    /// Whether the opponent beaten now ends the survival run: it does once every fighter on offer
    /// has been beaten.
    /// </summary>
    public bool CheckEndSurvivalMode()
    {
        return mDefeatNumber + 1 >= ConfigDataManager.availableFighters.Length;
    }

    /// <summary>
    /// Counts the beaten opponent and brings in the next, a random fighter.
    /// </summary>
    public void ShowNewEnemy()
    {
        mDefeatNumber++;
        StartCoroutine(NewEnemy());
    }

    private IEnumerator NewEnemy()
    {
        yield return new WaitForSeconds(NewEnemyDelay);
        var gameManager = SingletonMono<GameManager>.I;
        gameManager.P2FighterID = GameManager.RandomFighter(true, gameManager.P2FighterID);
        Destroy(Npc.gameObject);
        Npc = CreateNpc(gameManager.P2FighterID);
        Player._opponent = Npc;
        BattleMenu.instance.UpdateNewNPC();
        Npc.StartFight();
    }

    public int GetDefeatNumber()
    {
        return mDefeatNumber;
    }

    public bool CanReborn()
    {
        return mRebornCount < MaxReborn;
    }

    public void OnPause()
    {
        Player.OnPause();
        Npc.OnPause();
    }

    public void OnResume()
    {
        Player.OnResume();
        Npc.OnResume();
    }
}
