/*
 * Walks the menus as a player would, by tapping buttons, from the main menu through the game-mode
 * choice and fighter select into PreBattle. It checks which views are open, the texts they show,
 * which buttons are greyed out, and what GameData and GameManager hold afterwards. Each test
 * starts from the main menu the GameTest constructor builds, in arcade mode on easy with the first
 * unlocked fighter. The one test that changes shared fighter prices restores them in a finally
 * block.
 */
using System.Linq;
using AFramework;
using AFramework.UI;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// True when the button at path cannot be pressed. The object must exist: a null from Find
    /// makes GetComponent throw here.
    /// </summary>
    private static bool Greyed(string path)
    {
        return !Find(path).GetComponent<Button>().interactable;
    }

    [Fact]
    public void StartOpensTheGameModeMenuWithTheBanner()
    {
        Tap("MainMenu/Start");

        Assert.True(IsOpen("GameModeMenu"));
        Assert.False(IsOpen("MainMenu"));
        // The banner shows with the game-mode menu; the back test checks that it is hidden again
        // on the main menu.
        Assert.True(BannerShown);
    }

    [Fact]
    public void ShopOpensTheUniversalPack()
    {
        Tap("MainMenu/Shop");

        Assert.True(IsOpen("UniversalPackPopup"));
    }

    [Fact]
    public void RemoveAdsGoesToBillingWhichAnswersUnpaidSoTheButtonStays()
    {
        // Hidden beforehand, the button only comes back through billing's answer to the purchase.
        var removeAds = Find("MainMenu/RemoveAds").GetComponent<Button>();
        removeAds.gameObject.SetActive(false);
        // Invoked directly because Tap asserts on a button it cannot find, and an inactive one is
        // not found. One frame then lets billing's answer arrive.
        removeAds.onClick.Invoke();
        UnityEngine.PlayerLoop.Step();

        Assert.NotNull(Find("MainMenu/RemoveAds"));
        Assert.True(IsOpen("MainMenu"));
    }

    [Fact]
    public void GameModeMenuShowsEachModeAndItsDifficultiesAndNextKeepsThem()
    {
        Tap("MainMenu/Start");
        // The button of the selected mode is the greyed one, and arcade is selected from the
        // setup.
        Assert.True(Greyed("Modes/ARCADE"));
        Assert.Equal("ARCADE MODE", TextAt("GameModeMenu/ModeName"));
        Assert.Equal("Beat an opponent of your choice of difficulty.", TextAt("GameModeMenu/Description"));
        Assert.Equal("Difficulty: EASY", TextAt("GameModeMenu/Difficulty/Label"));
        Assert.Equal("x100", TextAt("GameModeMenu/Reward"));

        // Each Difficulty tap moves through EASY, NORMAL and HARD and then back to EASY, and the
        // reward changes with it: x100, x250, x5.
        Tap("GameModeMenu/Difficulty");
        Assert.Equal("Difficulty: NORMAL", TextAt("GameModeMenu/Difficulty/Label"));
        Assert.Equal("x250", TextAt("GameModeMenu/Reward"));
        Tap("GameModeMenu/Difficulty");
        Assert.Equal("Difficulty: HARD", TextAt("GameModeMenu/Difficulty/Label"));
        Assert.Equal("x5", TextAt("GameModeMenu/Reward"));
        Tap("GameModeMenu/Difficulty");
        Assert.Equal("Difficulty: EASY", TextAt("GameModeMenu/Difficulty/Label"));

        // Training shows neither a difficulty nor a reward.
        Tap("Modes/TRAINING");
        Assert.True(Greyed("Modes/TRAINING"));
        Assert.False(Greyed("Modes/ARCADE"));
        Assert.Equal("TRAINING MODE", TextAt("GameModeMenu/ModeName"));
        Assert.Equal("Practise your moves on an opponent that does not fight back.", TextAt("GameModeMenu/Description"));
        Assert.Null(Find("GameModeMenu/Difficulty"));
        Assert.Null(Find("GameModeMenu/Reward"));

        // The difficulty carries over from the arcade cycle, which ended on EASY, so one tap in
        // survival gives NORMAL.
        Tap("Modes/SURVIVAL");
        Tap("GameModeMenu/Difficulty");
        Assert.True(Greyed("Modes/SURVIVAL"));
        Assert.False(Greyed("Modes/TRAINING"));
        Assert.Equal("SURVIVAL MODE", TextAt("GameModeMenu/ModeName"));
        Assert.Equal("Beat one opponent after another for as long as you stand.", TextAt("GameModeMenu/Description"));
        Assert.Equal("Difficulty: NORMAL", TextAt("GameModeMenu/Difficulty/Label"));
        Assert.Equal("x???", TextAt("GameModeMenu/Reward"));

        // Next stores the mode and difficulty on show in GameData and replaces the game-mode menu
        // with fighter select.
        Tap("GameModeMenu/Next");
        Assert.Equal(GameMode.SURVIVAL, Singleton<GameData>.I.CurrentGameMode);
        Assert.Equal(GameDifficult.NORMAL, Singleton<GameData>.I.CurrentDifficulty);
        Assert.True(IsOpen("ChooseFighter"));
        Assert.False(IsOpen("GameModeMenu"));
    }

    [Fact]
    public void BackFromTheGameModeMenuOpensTheMainMenu()
    {
        Tap("MainMenu/Start");
        Tap("GameModeMenu/Back");

        Assert.True(IsOpen("MainMenu"));
        Assert.False(IsOpen("GameModeMenu"));
        Assert.False(BannerShown);
    }

    [Fact]
    public void ArcadeFighterSelectTakesP1AndARandomOpponentIntoPreBattle()
    {
        Tap("MainMenu/Start");
        Tap("GameModeMenu/Next");
        // The pack popup is not offered on the first visit to fighter select.
        Assert.False(IsOpen("UniversalPackPopup"));
        Assert.Equal("AKIRA", TextAt("ChooseFighter/P1/Name"));
        // Arcade has no Select button; slot taps set P1 directly.
        Assert.Null(Find("ChooseFighter/Select"));

        // Slot 2 makes BORA P1. Slot 4 opens the buy popup instead and leaves P1 unchanged.
        Tap("ChooseFighter/Fighters/Slot2/AvatarBG");
        Assert.Equal("BORA", TextAt("ChooseFighter/P1/Name"));
        Tap("ChooseFighter/Fighters/Slot4/AvatarBG");
        Assert.True(IsOpen("BuyFighterPopup"));
        Assert.Equal("BORA", TextAt("ChooseFighter/P1/Name"));

        // Fight keeps id 2 as P1. P2 must come from the available fighters and must differ from
        // P1.
        Tap("ChooseFighter/Fight");
        Assert.Equal(2, GameManager.I.P1FighterID);
        Assert.Contains(GameManager.I.P2FighterID, ConfigDataManager.availableFighters);
        Assert.NotEqual(2, GameManager.I.P2FighterID);
        Assert.True(IsOpen("PreBattle"));
        Assert.False(IsOpen("ChooseFighter"));
    }

    [Fact]
    public void TrainingFighterSelectPicksP2AndBackUndoesIt()
    {
        Tap("MainMenu/Start");
        Tap("Modes/TRAINING");
        Tap("GameModeMenu/Next");
        // At first only P1 is being chosen, with no P2 name and no Fight button until Select is
        // tapped.
        Assert.Null(Find("ChooseFighter/P2/Name"));
        Assert.Null(Find("ChooseFighter/Fight"));

        // Select fixes P1 and moves on to P2, proposing BORA. Later slot taps change P2 and leave
        // P1 alone.
        Tap("ChooseFighter/Select");
        Assert.Equal("AKIRA", TextAt("ChooseFighter/P1/Name"));
        Assert.Equal("BORA", TextAt("ChooseFighter/P2/Name"));
        Assert.Null(Find("ChooseFighter/Select"));
        Tap("ChooseFighter/Fighters/Slot3/AvatarBG");
        Assert.Equal("CYRA", TextAt("ChooseFighter/P2/Name"));
        Assert.Equal("AKIRA", TextAt("ChooseFighter/P1/Name"));

        // Back returns to choosing P1 in the same view: P2 and Fight are hidden again, and slot 1
        // can be pressed again.
        Tap("ChooseFighter/Back");
        Assert.True(IsOpen("ChooseFighter"));
        Assert.Null(Find("ChooseFighter/P2/Name"));
        Assert.Null(Find("ChooseFighter/Fight"));
        Assert.False(Greyed("ChooseFighter/Fighters/Slot1/AvatarBG"));
        Tap("ChooseFighter/Fighters/Slot2/AvatarBG");
        Assert.Equal("BORA", TextAt("ChooseFighter/P1/Name"));

        // With BORA as P1 the proposed P2 is AKIRA. Choosing slot 3 and Fight stores ids 2 and 3.
        Tap("ChooseFighter/Select");
        Assert.Equal("AKIRA", TextAt("ChooseFighter/P2/Name"));
        Tap("ChooseFighter/Fighters/Slot3/AvatarBG");
        Tap("ChooseFighter/Fight");
        Assert.Equal(2, GameManager.I.P1FighterID);
        Assert.Equal(3, GameManager.I.P2FighterID);
        Assert.True(IsOpen("PreBattle"));
    }

    [Fact]
    public void TrainingSelectWithOneUnlockedFighterTakesAnotherAsP2()
    {
        // Every free fighter except id 1 is given a price of 100 for this test. The same records
        // are set back to 0 in finally.
        var locked = ConfigDataManager.configFighter.records.Where(r => r.id != 1 && r.unlock_price == 0).ToList();
        locked.ForEach(r => r.unlock_price = 100);
        try
        {
            Tap("MainMenu/Start");
            Tap("Modes/TRAINING");
            Tap("GameModeMenu/Next");
            Tap("ChooseFighter/Select");
            Assert.Equal("AKIRA", TextAt("ChooseFighter/P1/Name"));
            // Which fighter is proposed is not fixed, so the shown name is kept and compared with
            // the record of the id stored on Fight. That id must not be 1.
            string p2 = TextAt("ChooseFighter/P2/Name");
            Tap("ChooseFighter/Fight");
            Assert.NotEqual(1, GameManager.I.P2FighterID);
            Assert.Equal(ConfigDataManager.configFighter.GetRecord(GameManager.I.P2FighterID).name, p2);
            Assert.True(IsOpen("PreBattle"));
        }
        finally
        {
            locked.ForEach(r => r.unlock_price = 0);
        }
    }

    [Fact]
    public void BackFromP1OpensTheGameModeMenuAndTheSecondVisitOffersThePack()
    {
        Tap("MainMenu/Start");
        Tap("GameModeMenu/Next");
        Assert.False(IsOpen("UniversalPackPopup"));

        // Back from choosing P1 returns to the game-mode menu. The second Next opens fighter
        // select with the pack popup on top.
        Tap("ChooseFighter/Back");
        Assert.True(IsOpen("GameModeMenu"));
        Assert.False(IsOpen("ChooseFighter"));

        Tap("GameModeMenu/Next");
        Assert.True(IsOpen("ChooseFighter"));
        Assert.True(IsOpen("UniversalPackPopup"));
    }

    [Fact]
    public void AdsFighterPopupShowsNoAdsWatchedAndOkClosesIt()
    {
        // Pushed by its resource path instead of reached through the menus. With no ads watched,
        // the progress reads 0/45 and its bar is empty.
        CanvasManager.Push("Popup/AdsFighterPopup");
        Assert.Equal("0/45", TextAt("AdsFighterPopup/Progress/Label"));
        Assert.Equal(0f, Find("AdsFighterPopup/Progress").GetComponent<Image>().fillAmount);

        // OK closes the popup.
        Tap("AdsFighterPopup/OK");
        Assert.False(IsOpen("AdsFighterPopup"));
    }
}
