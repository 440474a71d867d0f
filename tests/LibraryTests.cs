/*
 * Checks pieces of the libraries outside a running battle: the BTAI behaviour-tree nodes ticked by
 * hand, the config tables loaded by ConfigDataManager, and the Music wrapper over an AudioSource.
 * The tree tests build their own nodes. Where time or animation matters, they use a bare Animator
 * and explicit PlayerLoop steps. The table tests read the shared tables, and the one test that
 * edits a table puts its record list back in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using BTAI;
using UnityEngine;
using Xunit;

/// <summary>The behaviour-tree nodes of BTAI, ticked by hand; Wait and the animators use the player loop.</summary>
public class BehaviourTreeLibraryTests
{
    /// <summary>
    /// A fresh player loop for each test, so Wait's timing does not depend on frames run by earlier
    /// tests.
    /// </summary>
    public BehaviourTreeLibraryTests()
    {
        PlayerLoop.Reset();
    }

    /// <summary>
    /// The controller knows only the clips idle and attack; the missing-state test depends on jump
    /// not being among them.
    /// </summary>
    private static Animator NewAnimator()
    {
        var animator = new GameObject("a").AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController
        {
            animationClips = new[] { new AnimationClip { name = "idle" }, new AnimationClip { name = "attack" } }
        };
        return animator;
    }

    /// <summary>
    /// Ticks one node count times in a row and returns each tick's result in order.
    /// </summary>
    private static BTState[] Ticks(BTNode node, int count)
    {
        return Enumerable.Range(0, count).Select(i => node.Tick()).ToArray();
    }

    [Fact]
    public void ActionRunsADelegateEachTickAndACoroutineFromAFreshEnumeratorEachRun()
    {
        int calls = 0, runs = 0;
        // runs counts how often an enumerator is started, which shows when Action asks for a fresh
        // one.
        IEnumerator<BTState> TwoSteps()
        {
            runs++;
            yield return BTState.Continue;
            yield return BTState.Continue;
        }
        IEnumerator<BTState> Fails()
        {
            runs++;
            yield return BTState.Failure;
            yield return BTState.Continue;
        }

        // A delegate Action succeeds on each tick. A coroutine Action passes on each value it
        // yields and reports Success when its enumerator ends: ticks 1 and 2 give Continue, tick 3
        // finds the end, and tick 4 starts a second run, so runs is 2.
        Assert.Equal(new[] { BTState.Success, BTState.Success }, Ticks(new Action(() => calls++), 2));
        Assert.Equal(2, calls);
        Assert.Equal(new[] { BTState.Continue, BTState.Continue, BTState.Success, BTState.Continue }, Ticks(new Action(TwoSteps), 4));
        Assert.Equal(2, runs);
        // A yielded Failure is returned and ends the run. Each tick therefore starts a new run,
        // adding two to runs, and the Continue after Failure is never reached.
        Assert.Equal(new[] { BTState.Failure, BTState.Failure }, Ticks(new Action(Fails), 2));
        Assert.Equal(4, runs);
        Assert.Contains("TwoSteps", new Action(TwoSteps).ToString());
        Assert.Equal(BTState.Abort, new Terminate().Tick());
    }

    [Fact]
    public void ConditionalBranchStepsItsChildrenOncePerTickAndChecksItsConditionOncePerRun()
    {
        bool open = true;
        int checks = 0;
        var steps = new List<string>();
        IEnumerator<BTState> TwoTicks()
        {
            steps.Add("b");
            yield return BTState.Continue;
        }
        IEnumerator<BTState> Fails()
        {
            yield return BTState.Failure;
        }
        // The condition counts its own calls, so the test can tell how often the branch reads it.
        var branch = new ConditionalBranch(() => { checks++; return open; });
        branch.Do(new Action(() => steps.Add("a")), new Action(TwoTicks), new Action(Fails), new Action(() => steps.Add("c")));

        // One child runs per tick: a (1), b (2), TwoTicks ending (3), Fails (4), then c with the
        // run finished (5, Success). Only then is the condition read again, now false (6,
        // Failure). Clearing open after tick 1 did not stop the run, because the condition is read
        // once per run.
        var states = new List<BTState> { branch.Tick() };
        open = false;
        states.AddRange(Ticks(branch, 5));

        Assert.Equal(new[] { BTState.Continue, BTState.Continue, BTState.Continue, BTState.Continue, BTState.Success, BTState.Failure }, states);
        Assert.Equal(new[] { "a", "b", "c" }, steps);
        Assert.Equal(2, checks);
        // With open set again, the next tick starts a third run, reads the condition once more and
        // runs a.
        open = true;
        Assert.Equal(BTState.Continue, branch.Tick());
        Assert.Equal(new[] { "a", "b", "c", "a" }, steps);
        Assert.Equal(3, checks);
    }

    [Fact]
    public void WaitSucceedsOnceItsSecondsHavePassedAndThenWaitsAgain()
    {
        // Each pass answers Continue across two player-loop steps and succeeds on the third tick.
        // The second pass shows the timer starts over after a success.
        var wait = new Wait(0.025f);
        for (int run = 0; run < 2; run++)
        {
            Assert.Equal(BTState.Continue, wait.Tick());
            PlayerLoop.Step();
            Assert.Equal(BTState.Continue, wait.Tick());
            PlayerLoop.Step();
            Assert.Equal(BTState.Success, wait.Tick());
        }
    }

    [Fact]
    public void TriggerSetsOrResetsTheAnimatorTrigger()
    {
        var animator = NewAnimator();
        int id = Animator.StringToHash("attack");
        // Trigger sets the parameter named by its string, which is read back through its hash;
        // with false it resets the parameter, and both ticks succeed.
        Assert.Equal(BTState.Success, new Trigger(animator, "attack").Tick());
        Assert.True(animator.GetBool(id));
        Assert.Equal(BTState.Success, new Trigger(animator, "attack", false).Tick());
        Assert.False(animator.GetBool(id));
    }

    [Fact]
    public void WaitForAnimatorStateContinuesUntilTheAnimatorPlaysThatState()
    {
        var animator = NewAnimator();
        // The short state name and the layer-qualified name must both match the state being
        // played.
        var nodes = new[] { new WaitForAnimatorState(animator, "attack"), new WaitForAnimatorState(animator, "Base Layer.attack") };
        animator.Play("idle");
        Assert.All(nodes, n => Assert.Equal(BTState.Continue, n.Tick()));
        animator.Play("attack");
        Assert.All(nodes, n => Assert.Equal(BTState.Success, n.Tick()));
        Assert.Equal(0, UnityEngine.Debug.errorCount);

        // Naming a state the controller lacks logs one error when the node is built, and the node
        // then keeps answering Continue.
        var missing = new WaitForAnimatorState(animator, "jump");
        Assert.Equal(1, UnityEngine.Debug.errorCount);
        Assert.Equal(BTState.Continue, missing.Tick());
    }

    [Fact]
    public void WaitForAnimatorSignalLetsOneTickSucceedPerSignal()
    {
        var signal = new WaitForAnimatorSignal(NewAnimator(), "attack", "attack");
        Assert.Equal(BTState.Continue, signal.Tick());
        // Setting isSet lets exactly one tick succeed; the tick after that continues again.
        signal.isSet = true;
        Assert.Equal(new[] { BTState.Success, BTState.Continue }, Ticks(signal, 2));
    }
}

/// <summary>The game's data tables as loaded from Resources/Config.</summary>
public class DataTableLibraryTests
{
    [Fact]
    public void FighterRecordsAreFoundByIdAndAMissingIdGivesNothing()
    {
        // GetRecord finds a record by id, while GetRecordIndex gives its list position: id 4 sits
        // at index 3. An unknown id gives null from GetRecord and GetRecords and -1 from
        // GetRecordIndex.
        ConfigFighter fighters = ConfigDataManager.configFighter;
        Assert.Equal("CYRA", fighters.GetRecord(3).name);
        Assert.Equal(3, fighters.GetRecordIndex(4));
        Assert.Equal(new[] { "BORA" }, fighters.GetRecords(2).Select(r => r.name));
        Assert.Null(fighters.GetRecord(9));
        Assert.Equal(-1, fighters.GetRecordIndex(9));
        Assert.Null(fighters.GetRecords(9));
    }

    [Fact]
    public void AiLevelsAreTheRecordsOfADifficultyAndAreFoundByTheirId()
    {
        ConfigAI ai = ConfigDataManager.configAI;
        // The difficulty is passed as the enum's int. NORMAL holds only the record with id 2, the
        // same object GetRecord(2) returns, and difficulty 3 gives an empty list rather than null.
        List<ConfigAIRecord> levels = ai.GetAiLevel((int)GameDifficult.NORMAL);
        Assert.Equal(new[] { 2 }, levels.Select(r => r.id));
        Assert.Same(levels[0], ai.GetRecord(2));
        Assert.Equal(0.25f, ai.GetRecord(2).action_delay);
        Assert.Empty(ai.GetAiLevel(3));
    }

    [Fact]
    public void GetRecordsGathersEveryRecordOfAKeyWhereGetRecordTakesTheFirst()
    {
        // The game's table with three more records of id 1 before its own, put back afterwards.
        ConfigAI table = ConfigDataManager.configAI;
        List<ConfigAIRecord> records = table.records;
        // Three id-1 records with difficulties 7, 8 and 9 go in front. GetRecords(1) then returns
        // all four, counting the table's own, whose difficulty is 0. GetRecord(1) takes the first,
        // 7, and id 2 moves up by three places to index 4.
        table.records = new[] { 7, 8, 9 }.Select(d => new ConfigAIRecord { id = 1, diffcult = d }).Concat(records).ToList();
        try
        {
            Assert.Equal(new[] { 0, 7, 8, 9 }, table.GetRecords(1).Select(r => r.diffcult).OrderBy(d => d));
            Assert.Equal(7, table.GetRecord(1).diffcult);
            Assert.Equal(4, table.GetRecordIndex(2));
        }
        finally
        {
            // The original list is put back whatever the asserts did, because ConfigDataManager's
            // table is shared by every test.
            table.records = records;
        }
    }
}

public class MusicLibraryTests
{
    [Fact]
    public void MusicLoopsItsClipOnItsSourceAndPlaysAtItsVolumeAndPitchUntilStopped()
    {
        PlayerLoop.Reset();
        var source = new GameObject("m").AddComponent<AudioSource>();
        var music = new Music { clip = new AudioClip(), volume = 0.4f, pitch = 1.2f };

        // SetSource gives the clip to the source and turns looping on without starting playback.
        // Play applies volume 0.4 and pitch 1.2 and starts it, and Stop halts it.
        music.SetSource(source);
        Assert.Same(music.clip, source.clip);
        Assert.True(source.loop);
        Assert.False(source.isPlaying);
        music.Play();
        Assert.Equal(0.4f, source.volume);
        Assert.Equal(1.2f, source.pitch);
        Assert.True(source.isPlaying);
        music.Stop();
        Assert.False(source.isPlaying);
    }
}
