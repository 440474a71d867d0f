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

    public PlayerControl Player { get; private set; }
    public NpcControl Npc { get; private set; }
    public bool IsBattleEnd { get; private set; }
    public bool IsPlayerWin { get; private set; }

    private MapInfo mMap;
    private int mDefeatNumber;

    public void StartBattle()
    {
        var gameManager = SingletonMono<GameManager>.I;
        Singleton<GameData>.I.LastSelectFighter = gameManager.P1FighterID;
        mDefeatNumber = 0;
        IsBattleEnd = false;

        var maps = ConfigDataManager.configBattleMap.records;
        mMap = Instantiate(Resources.Load<MapInfo>(maps[Random.Range(0, maps.Count)].prefab));
        CanvasManager.Push("BattleMenu");

        Player = CreateFighter<PlayerControl>(PlayerPrefab, mMap.P1Spawn, gameManager.P1FighterID);
        Npc = CreateFighter<NpcControl>(NpcPrefab, mMap.P2Spawn, gameManager.P2FighterID);
        Player._opponent = Npc;
        Npc._opponent = Player;

        BattleMenu.instance.ExcuteReadyFX(() =>
        {
            Player.StartFight();
            Npc.StartFight();
            BattleMenu.instance.PauseButton.gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// A fighter from its prefab at the spawn point, with the power levels of the fighter record.
    /// </summary>
    private static T CreateFighter<T>(string prefab, Transform spawn, int fighterId) where T : BaseCharacter
    {
        var fighter = Instantiate(Resources.Load<T>(prefab));
        fighter.transform.position = spawn.position;
        var levels = ConfigDataManager.configFighter.GetRecord(fighterId).GetLevelData();
        fighter.InitFighter(System.Array.ConvertAll(levels, path => Resources.Load<CharacterInfo>(path.Trim())));
        return fighter;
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
        Npc = CreateFighter<NpcControl>(NpcPrefab, mMap.P2Spawn, gameManager.P2FighterID);
        Npc._opponent = Player;
        Player._opponent = Npc;
        BattleMenu.instance.UpdateNewNPC();
        Npc.StartFight();
    }

    public int GetDefeatNumber()
    {
        return mDefeatNumber;
    }

    /// <summary>
    /// Whether the knocked-out player may be brought back: the game offers no revive, so never.
    /// </summary>
    public bool CanReborn()
    {
        return false;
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
