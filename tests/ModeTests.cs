/*
 * Drives the game through the shared test base to check how each mode behaves. Each test sets a
 * difficulty or starts a battle in one mode, then advances the player loop by steps or by seconds.
 * It then checks fighter states, HP, HUD text and which popups are open. Difficulty is written
 * into the GameData singleton, and the first test puts it back to EASY after its loop.
 */
using System.Collections.Generic;
using AFramework;
using ControlFreak2;
using UnityEngine;
using Xunit;

public class ModeTests : GameTest
{
    [Fact]
    public void TheComputerFighterPlaysWithALevelOfItsDifficulty()
    {
        // For every difficulty, the level picked by RandomAILevel must map to an AI record whose
        // diffcult equals the enum's integer value.
        foreach (GameDifficult difficulty in System.Enum.GetValues(typeof(GameDifficult)))
        {
            Singleton<GameData>.I.CurrentDifficulty = difficulty;
            int level = SingletonOf<GameManager>().RandomAILevel();
            Assert.Equal((int)difficulty, ConfigDataManager.configAI.GetRecord(level).diffcult);
        }
        // Without this, the last enum value from the loop would stay set for the fight below.
        Singleton<GameData>.I.CurrentDifficulty = GameDifficult.EASY;

        StartBattle(GameMode.ARCADE);
        var states = new HashSet<StateID>();
        // This is at most 2400 steps, and it stops early once the battle ends.
        for (int i = 0; i < 60 * 40 && !Battle.IsBattleEnd; i++)
        {
            PlayerLoop.Step();
            states.Add(Battle.Npc.stateID);
        }
        Assert.Contains(StateID.MoveStateID, states);
        Assert.Contains(StateID.AtkComboStateID, states);
        // Besides moving and comboing, the NPC must pass through at least five distinct states.
        Assert.True(states.Count >= 5);
        // The NPC must have landed at least one hit on the player.
        Assert.True(Battle.Player.HP < Battle.Player.currentPowerData.maxHP);
    }

    [Fact]
    public void TheComputerBlocksAKiBlastThatItSeesComing()
    {
        Singleton<GameData>.I.CurrentDifficulty = GameDifficult.HARD;
        StartBattle(GameMode.ARCADE);
        Assert.True(RunUntil(() => Battle.Npc.stateID == StateID.MoveStateID, 10f));
        Press("KI");
        // The block must start within 0.3 seconds of the blast, after first waiting up to 10
        // seconds for the NPC to be moving.
        Assert.True(RunUntil(() => Battle.Npc.stateID == StateID.BlockStateID, 0.3f));
    }

    [Fact]
    public void InTrainingNoDamageIsTakenAndTheComputerDoesNotAct()
    {
        StartBattle(GameMode.TRAINING);
        var npc = Battle.Npc;
        float x = npc.transform.position.x;
        Press("KI");
        Assert.True(RunUntil(() => npc.stateID == StateID.HitNormalStateID, 1f));
        // Ten more seconds gives the NPC time to act if it would, yet it stays idle with full HP
        // and a full bar.
        Run(10f);
        Assert.Equal(npc.currentPowerData.maxHP, npc.HP);
        Assert.Equal(1f, Find("BattleMenu/P2HP").GetComponent<UnityEngine.UI.Image>().fillAmount);
        Assert.Equal(StateID.IdleStateID, npc.stateID);
        Assert.Equal("50%", TextAt("BattleMenu/P2KI"));
        // The NPC may be pushed, but its x never drops below where it started.
        Assert.True(npc.transform.position.x >= x);
    }

    [Fact]
    public void InSurvivalEachBeatenOpponentIsReplacedAndCountedUntilAllAreBeaten()
    {
        StartBattle(GameMode.SURVIVAL);
        int fighters = ConfigDataManager.availableFighters.Length;
        // This loop runs fighters minus one times, so with 5 fighters four opponents are beaten
        // and replaced.
        for (int beaten = 1; beaten < fighters; beaten++)
        {
            var beatenNpc = Battle.Npc;
            int beatenId = SingletonOf<GameManager>().P2FighterID;
            beatenNpc.HP = 0;
            Assert.Equal(beaten, Battle.GetDefeatNumber());
            // After 2.1 seconds the beaten object is destroyed, so it tests false, and a new
            // opponent with a new ID is shown.
            Run(2.1f);
            Assert.False(beatenNpc);
            Assert.NotEqual(beatenNpc, Battle.Npc);
            int id = SingletonOf<GameManager>().P2FighterID;
            Assert.NotEqual(beatenId, id);
            Assert.Equal(ConfigDataManager.configFighter.GetRecord(id).name, TextAt("BattleMenu/P2Name"));
            Assert.Same(Battle.Npc, Battle.Player._opponent);
            Assert.False(Battle.IsBattleEnd);
        }
        // Once every replacement is beaten, knocking out the last opponent ends the battle and
        // opens the win popup.
        Assert.True(Battle.CheckEndSurvivalMode());
        Battle.Npc.HP = 0;
        Assert.True(Battle.IsBattleEnd);
        Run(4.5f);
        Assert.True(IsOpen("WinPopup"));
    }

    [Fact]
    public void ASurvivalKnockOutLosesWithNoOpponentBeatenAndWinsAfterADefeat()
    {
        StartBattle(GameMode.SURVIVAL);
        Battle.Player.HP = 0;
        Run(4.5f);
        Assert.False(IsOpen("WinPopup"));
        Assert.True(IsOpen("LosePopup"));

        // The loop is reset and a fresh GameManager is spawned, with 0.05 seconds run before the
        // second battle.
        PlayerLoop.Reset();
        Object.Instantiate(Resources.Load<GameObject>("GameManager"));
        Run(0.05f);
        StartBattle(GameMode.SURVIVAL);
        // After one defeat, a later player knockout shows a win.
        Battle.Npc.HP = 0;
        Run(2.1f);
        Battle.Player.HP = 0;
        Run(4.5f);
        Assert.False(IsOpen("LosePopup"));
        Assert.True(IsOpen("WinPopup"));
    }

    [Fact]
    public void PauseStopsBothFightersUntilResumed()
    {
        StartBattle(GameMode.ARCADE);
        // The axis stays held while paused, so the player's x and the NPC state object stay
        // unchanged for three seconds.
        CF2Input.SetAxis("Horizontal", 1);
        Tap("BattleMenu/Pause");
        Assert.True(IsOpen("PausePopup"));
        var npcState = Battle.Npc.currentState;
        float x = Battle.Player.transform.position.x;
        Run(3f);
        Assert.Equal(x, Battle.Player.transform.position.x);
        Assert.Same(npcState, Battle.Npc.currentState);

        Tap("PausePopup/Resume");
        Assert.False(IsOpen("PausePopup"));
        Run(0.3f);
        // After resuming, the held input moves the player more than 10 units within 0.3 seconds.
        Assert.True(Battle.Player.transform.position.x > x + 10);
    }
}
