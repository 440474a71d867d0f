/*
 * Drives whole battles through the GameTest harness and checks what the player would see and what
 * the fighters' state machines report, from the opening sequence through movement, combos, ki,
 * special attacks, beam clashes and knock-outs. Most tests call StartBattle first. They then give
 * input by setting CF2Input axes or pressing named touch buttons, and advance simulated time with
 * Run, RunUntil or single PlayerLoop steps between checks. The seconds passed to Run are what
 * place each check after an animation or effect. Gap and Approach both read the two fighters' x
 * positions, so that melee tests can bring P1 into punch reach first.
 */
using ControlFreak2;
using MoreMountains.NiceVibrations;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>
    /// Horizontal distance from P1 to P2. It is positive while P2 stands further right, and it
    /// shrinks as P1 walks forward with Horizontal at 1.
    /// </summary>
    private static float Gap
    {
        get { return Battle.Npc.transform.position.x - Battle.Player.transform.position.x; }
    }

    /// <summary>Walks P1 towards P2 until it is in reach of a punch.</summary>
    private static void Approach()
    {
        CF2Input.SetAxis("Horizontal", 1);
        // Steps one frame at a time and stops as soon as the gap is 24 or less, or after at most
        // 120 frames.
        for (int i = 0; i < 120 && Gap > 24; i++) PlayerLoop.Step();
        // The stick is let go and one more frame is run, so the release has been read before the
        // caller's next input.
        CF2Input.SetAxis("Horizontal", 0);
        PlayerLoop.Step();
    }

    /// <summary>
    /// Reads the fill of a player's HP image, where 1 is a full bar; player is "P1" or "P2" and
    /// becomes part of the BattleMenu path.
    /// </summary>
    private static float HpBar(string player)
    {
        return Find($"BattleMenu/{player}HP").GetComponent<UnityEngine.UI.Image>().fillAmount;
    }

    [Fact]
    public void FightOpensPreBattleThenTheBattleWithNamesFullBarsAndTheFightEffect()
    {
        // Goes through the menus by hand instead of calling StartBattle, so PreBattle can still be
        // seen open before its time runs out.
        Tap("MainMenu/Start");
        Tap("GameModeMenu/Next");
        Tap("ChooseFighter/Fight");
        Assert.True(IsOpen("PreBattle"));
        Run(1.1f);
        Assert.False(IsOpen("PreBattle"));
        Assert.Equal("AKIRA", TextAt("BattleMenu/P1Name"));
        // P2 is not fixed in arcade, so its expected name is looked up in the fighter table by the
        // id GameManager chose.
        Assert.Equal(ConfigDataManager.configFighter.GetRecord(SingletonOf<GameManager>().P2FighterID).name, TextAt("BattleMenu/P2Name"));
        Assert.Equal(1f, HpBar("P1"));
        Assert.Equal(1f, HpBar("P2"));
        Assert.Equal("50%", TextAt("BattleMenu/P1KI"));
        Assert.Equal("50%", TextAt("BattleMenu/P2KI"));
        Assert.Equal("FIGHT!", TextAt("BattleMenu/Fight/Label"));
        Assert.Equal(StateID.NullStateID, Battle.Player.stateID);
        Assert.Null(Find("BattleMenu/Pause"));

        // 1.6 s more, 2.7 s in all (the same wait StartBattle uses), removes the banner, brings up
        // Pause and puts both fighters into states.
        Run(1.6f);
        Assert.Null(Find("BattleMenu/Fight"));
        Assert.NotNull(Find("BattleMenu/Pause"));
        Assert.Equal(StateID.IdleStateID, Battle.Player.stateID);
        Assert.NotEqual(StateID.NullStateID, Battle.Npc.stateID);
    }

    [Fact]
    public void TheStickWalksJumpsAndBlocks()
    {
        StartBattle(GameMode.TRAINING);
        var player = Battle.Player;
        float x = player.transform.position.x;
        // Holding the stick right for 0.3 s must play move_fw and carry P1 more than 20 units to
        // the right.
        CF2Input.SetAxis("Horizontal", 1);
        Run(0.3f);
        Assert.Equal("move_fw", Clip(player));
        Assert.True(player.transform.position.x > x + 20);

        CF2Input.SetAxis("Horizontal", 0);
        // Up jumps: after 0.2 s P1 is above y 30 in move_up, and 1 s more with the stick centred
        // is enough to land.
        CF2Input.SetAxis("Vertical", 1);
        Run(0.2f);
        Assert.True(player.transform.position.y > 30);
        Assert.Equal("move_up", Clip(player));
        CF2Input.SetAxis("Vertical", 0);
        Run(1f);
        Assert.True(player.physicHandler.IsGrounded);

        // Holding down blocks within 0.1 s, and centring the stick returns P1 to idle within the
        // next 0.1 s.
        CF2Input.SetAxis("Vertical", -1);
        Run(0.1f);
        Assert.Equal(StateID.BlockStateID, player.stateID);
        CF2Input.SetAxis("Vertical", 0);
        Run(0.1f);
        Assert.Equal(StateID.IdleStateID, player.stateID);
    }

    [Fact]
    public void FourAttacksLandAFourHitComboAndATeleportFollowsUp()
    {
        StartBattle(GameMode.TRAINING);
        Approach();
        // Four ATK presses 0.4 s apart make one combo: the counter reads 4 HITS and the last hit
        // leaves P2 in the hard-hit state.
        for (int i = 0; i < 4; i++)
        {
            Press("ATK");
            Run(0.4f);
        }
        Assert.Equal("4 HITS", TextAt("BattleMenu/P1Hits/Label"));
        Assert.Equal(StateID.HitHardStateID, Battle.Npc.stateID);
        Run(0.15f);

        // Ki is read just before the press, so the drop can be compared exactly with the teleport
        // cost in P1's current power data.
        float ki = Battle.Player.KI;
        Press("TELEPORT");
        Run(0.3f);
        Assert.Equal(ki - Battle.Player.currentPowerData.teleportStateData.kiCost, Battle.Player.KI);
        Assert.True(Battle.Player.transform.position.x > Battle.Npc.transform.position.x || Gap > 10);
        Run(0.4f);
        // The teleport's follow-up hit continues the same counter, to 5 HITS.
        Assert.Equal("5 HITS", TextAt("BattleMenu/P1Hits/Label"));
    }

    [Fact]
    public void ChargingFillsKiAndAtFullKiTransformsAndAtTheLastLevelReleasingEndsTheCharge()
    {
        StartBattle(GameMode.TRAINING);
        var player = Battle.Player;
        // From the starting 50%, 1.8 s of CHARGE fills ki to 100% without showing the power aura
        // yet.
        Press("CHARGE", 1.8f);
        Assert.Equal("100%", TextAt("BattleMenu/P1KI"));
        Assert.False(player.showPowerAura);
        Run(0.1f);

        // Charging again at full ki transforms P1: it reaches its top power level, plays
        // transform_02, keeps about half its ki and gets that level's max HP of 500.
        Press("CHARGE", 0.3f);
        Assert.True(player.isMaxPowerLevel);
        Assert.Equal("transform_02", Clip(player));
        Assert.InRange(player.KI, 50f, 51f);
        Assert.Equal(500, Battle.Player.currentPowerData.maxHP);

        // The test waits for P1 to be idle after an attack and then forces ki to 100. A 0.1 s
        // CHARGE at the top level must then leave P1 idle after release.
        Press("ATK");
        Assert.True(RunUntil(() => player.stateID == StateID.IdleStateID));
        player.KI = 100;
        Press("CHARGE", 0.1f);
        Run(0.1f);
        Assert.Equal(StateID.IdleStateID, player.stateID);
    }

    [Fact]
    public void AShakeLongerThanItsStrengthSettles()
    {
        StartBattle(GameMode.TRAINING);
        var camera = Find("BattleCamera/Camera").transform;
        // After this shake and 0.5 s of frames, the camera's local position must be back at
        // exactly zero.
        SingletonOf<BattleCamera>().Shake(0.2f, 1f);
        Run(0.5f);
        Assert.Equal(Vector3.zero, camera.localPosition);
    }

    [Fact]
    public void AKiBlastCostsKiAndHits()
    {
        StartBattle(GameMode.TRAINING);
        // A single KI press takes ki from 50% to 40% by the next frame.
        Press("KI");
        Assert.Equal("40%", TextAt("BattleMenu/P1KI"));
        // The blast needs time to reach P2, so the test waits up to 1 s for P2's normal-hit state.
        Assert.True(RunUntil(() => Battle.Npc.stateID == StateID.HitNormalStateID, 1f));
        Assert.Equal("1 HITS", TextAt("BattleMenu/P1Hits/Label"));
    }

    [Fact]
    public void AHitOnThePlayerLowersItsBarShakesTheCameraAndVibrates()
    {
        StartBattle(GameMode.ARCADE);
        var camera = Find("BattleCamera/Camera").transform;
        // Arcade is used instead of training, and P2 is forced into its normal skill state, so the
        // hit on P1 comes at once.
        Battle.Npc.ChangeState(Battle.Npc.normalSkillState);
        Assert.True(RunUntil(() => Battle.Player.stateID == StateID.HitNormalStateID, 1f));
        // One more frame runs before the camera offset, P1's bar, P2's counter and the last haptic
        // are read.
        PlayerLoop.Step();
        Assert.NotEqual(Vector3.zero, camera.localPosition);
        Assert.True(HpBar("P1") < 1f);
        Assert.Equal("1 HITS", TextAt("BattleMenu/P2Hits/Label"));
        // The setup clears LastHaptic, so this value can only come from a haptic played during
        // this test.
        Assert.Equal(HapticTypes.LightImpact, MMVibrationManager.LastHaptic);
    }

    [Fact]
    public void ABlockedComboDoesNoDamage()
    {
        StartBattle(GameMode.TRAINING);
        Approach();
        // Down is held for 0.1 s before P2 attacks, so P1 is already blocking when the combo's
        // first hit comes. HP is read only after that.
        CF2Input.SetAxis("Vertical", -1);
        Run(0.1f);
        int hp = Battle.Player.HP;
        Battle.Npc.ChangeState(Battle.Npc.atkComboState[0]);
        Run(0.4f);
        Assert.Equal(StateID.BlockStateID, Battle.Player.stateID);
        Assert.Equal(hp, Battle.Player.HP);
    }

    [Fact]
    public void AttackWhileChargingMakesTheStrongAttack()
    {
        StartBattle(GameMode.TRAINING);
        Approach();
        // CHARGE stays held through the ATK press and is released only after it, so the attack is
        // made while charging.
        CF2Input.Press("CHARGE");
        Run(0.4f);
        Press("ATK");
        CF2Input.Release("CHARGE");
        // The state is checked on the frame of the press; the atk_strong clip and P2's hard hit
        // are checked 0.5 s later.
        Assert.Equal(StateID.SuperSkillStateID, Battle.Player.stateID);
        Run(0.5f);
        Assert.Equal("atk_strong", Clip(Battle.Player));
        Assert.Equal(StateID.HitHardStateID, Battle.Npc.stateID);
    }

    [Fact]
    public void KiWhileChargingFiresTheBeamInSlowMotionWithAFlash()
    {
        StartBattle(GameMode.TRAINING);
        CF2Input.Press("CHARGE");
        Run(0.5f);
        Press("KI");
        CF2Input.Release("CHARGE");
        Assert.Equal(StateID.UltimateSkillStateID, Battle.Player.stateID);
        // The beam drops the time scale below 1 and spends nearly all of P1's ki at once.
        Assert.True(Time.timeScale < 1f);
        Assert.True(Battle.Player.KI < 10f);

        // The flash must open and then close within 1 s. After 2 s more, the time scale is back to
        // 1, the counter reads 6 HITS and P1 is idle.
        Assert.True(RunUntil(() => IsOpen("FlashScreen")));
        Assert.True(RunUntil(() => !IsOpen("FlashScreen"), 1f));
        Run(2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("6 HITS", TextAt("BattleMenu/P1Hits/Label"));
        Assert.Equal(StateID.IdleStateID, Battle.Player.stateID);
    }

    [Fact]
    public void TappingTheScreenWinsABeamClash()
    {
        StartBattle(GameMode.TRAINING);
        // Both fighters get full ki and are put straight into their ultimate skill states, so
        // after 4 s the two beams are in a clash.
        Battle.Player.KI = 100;
        Battle.Npc.KI = 100;
        Battle.Player.ChangeState(Battle.Player.ultimateSkillState);
        Battle.Npc.ChangeState(Battle.Npc.ultimateSkillState);
        Run(4f);
        int hp = Battle.Npc.HP;
        Assert.Equal(StateID.UltimateSkillStateID, Battle.Npc.stateID);
        // Up to 30 screen taps, one frame each, stopping as soon as P2 leaves its ultimate state.
        // P2 must then be in a hit state while P1 is still firing.
        for (int i = 0; i < 30 && Battle.Npc.stateID == StateID.UltimateSkillStateID; i++)
        {
            Press("SCREEN_TAB");
        }
        Assert.Contains(Battle.Npc.stateID, new[] { StateID.HitHardStateID, StateID.HitNormalStateID });
        Assert.Equal(StateID.UltimateSkillStateID, Battle.Player.stateID);
    }

    [Fact]
    public void AKnockOutEndsTheBattleWithKoYouWinAndTheWinPopup()
    {
        StartBattle(GameMode.ARCADE);
        // Setting P2's HP to 0 is enough for it to be dead within 0.5 s, with K.O. shown and Pause
        // gone.
        Battle.Npc.HP = 0;
        Run(0.5f);
        Assert.True(Battle.Npc.isDead);
        Assert.Equal("K.O.", TextAt("BattleMenu/KO/Label"));
        Assert.Null(Find("BattleMenu/Pause"));
        // After 2 s, YOU WIN shows and P2's BODY object is gone; after 2 s more, WinPopup is open.
        Run(2f);
        Assert.Equal("YOU WIN", TextAt("BattleMenu/YouWin/Label"));
        Assert.Null(Find("P2(Clone)/BODY"));
        Run(2f);
        Assert.True(IsOpen("WinPopup"));
        Assert.True(Battle.IsPlayerWin);
    }

    [Fact]
    public void ThePlayersKnockOutEndsWithKoYouLoseAndTheLosePopup()
    {
        StartBattle(GameMode.ARCADE);
        // The same sequence for P1's knock-out: K.O., then YOU LOSE with P1's BODY gone, then
        // LosePopup, with IsPlayerWin false.
        Battle.Player.HP = 0;
        Run(0.5f);
        Assert.Equal("K.O.", TextAt("BattleMenu/KO/Label"));
        Run(2f);
        Assert.Equal("YOU LOSE", TextAt("BattleMenu/YouLose/Label"));
        Assert.Null(Find("P1(Clone)/BODY"));
        Run(2f);
        Assert.True(IsOpen("LosePopup"));
        Assert.False(Battle.IsPlayerWin);
    }
}
