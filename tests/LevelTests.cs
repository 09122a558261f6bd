/*
 * Plays levels through the map with Play and the field with Moves, then checks the panels,
 * boosters, tutorial and end dialogs. Progress marks levels as played and tutorials as seen so
 * that later levels start plain. Slot reaches a booster slot by its child index under a panel.
 * Each assert reads a panel text or a game field after the frames that Tap and Moves run, so the
 * order of moves and taps sets the game state being checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a level: its start, the info panels, the offers in play, the tutorial, the goals and the
/// end. The moves go through the match engine's stand-in.
/// </summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// This is the landscape panel's root. A portrait screen opens MainGameVertical instead, as the
    /// timed-level test shows.
    /// </summary>
    const string Panel = "MainGame(Clone)/";

    static void Progress(int played, int tutorials = 6)
    {
        CheatsAndHelpers.SetLevelProgress(played);
        // Appends one entry for each tutorial counted as seen; the default of six keeps tutorials
        // closed in the levels these tests play.
        Main.user.tutorial.AddRange(Enumerable.Repeat(1, tutorials));
    }

    static Transform Slot(string panel, int i)
    {
        // The slot is the holder's child at index i, in sibling order.
        return Find(panel + "boosters/boostersHolder").transform.GetChild(i);
    }

    [Fact]
    public void PlayLoadsTheLevelWithItsGoalFieldPanelAndTutorial()
    {
        Tap(Chip(1));
        Assert.Equal("Level 1", Text("LevelStart(Clone)/tf_title"));
        Assert.Equal("Score 500 points", Text("LevelStart(Clone)/tf_goal"));
        Tap("LevelStart(Clone)/buttonPlay");
        EngineLoop.Frame();

        Assert.False(Shown("Canvas/Map"));
        Assert.Equal(20, Level.moves);
        Assert.Equal(typeof(Task), TaskManager.currentTask.GetType());
        // All 81 cells of the 9 by 9 field start with a ball.
        Assert.Equal(81, Cell.cells.Cast<Cell>().Count(cell => cell.ball != null));
        // No line of three stands at the start, down (x, y) or across (y, x).
        for (int x = 0; x < 9; x++)
        {
            // y stops at 6 so that y + 2 stays inside the nine cells.
            for (int y = 0; y < 7; y++)
            {
                Assert.False(Cell.GetBall(x, y).color == Cell.GetBall(x, y + 1).color && Cell.GetBall(x, y).color == Cell.GetBall(x, y + 2).color);
                Assert.False(Cell.GetBall(y, x).color == Cell.GetBall(y + 1, x).color && Cell.GetBall(y, x).color == Cell.GetBall(y + 2, x).color);
            }
        }
        Assert.True(Shown(Panel + "info/moves"));
        Assert.Equal("20", Text(Panel + "info/moves/tfMovesNum"));
        Assert.Equal("0", Text(Panel + "info/scores/tfScoresNum"));
        Assert.Equal("1", Text(Panel + "LevelIco/LevelNumer"));
        // On the default screen only the landscape panel opens.
        Assert.False(Open("MainGameVertical(Clone)"));
        Assert.True(Open("Tutorial(Clone)"));
        Assert.Equal("Swap two candies to make a line of three.", Text("Tutorial(Clone)/tutorial1_1/tf_hint"));
    }

    [Fact]
    public void ThePanelFollowsScoresAndMovesAndOffersBoostersAtTenAndFive()
    {
        Progress(9);
        BoosterLolipop.instance.count = 2;
        Play(10);
        Assert.True(Shown(Panel + "info/targetScore"));
        Assert.Equal("10", Text(Panel + "info/targetScore/ingradient1/tf_count"));
        Assert.Equal("2", Slot(Panel, 0).Find("tf_count").GetComponent<UnityEngine.UI.Text>().text);
        // Slot 4 shows its lock on level 10, while slot 3 is usable.
        Assert.True(Slot(Panel, 4).Find("lockIcon").gameObject.activeSelf);
        Assert.False(Slot(Panel, 3).Find("lockIcon").gameObject.activeSelf);
        Assert.False(Cell.GetCell(0, 0).graphic.shadow.activeSelf);

        // Three rows with two glasses in them.
        Moves(1, 3);
        long score = Scores.current;
        // The first star is reached and the second is not, so the score lies between 1400 and
        // 2799.
        Assert.InRange(score, 1400, 2799);
        Assert.Equal(score.ToString(), Text(Panel + "info/scores/tfScoresNum"));
        // Between 1400 and 2800 the bar fills linearly from 0.43 to 0.65. For example, a score of
        // 2100 gives 0.43 + 0.5 × 0.22 = 0.54.
        Assert.Equal(0.43f + (score - 1400) / 1400f * 0.22f, MainGame.Instance.progress.fillAmount, 4);
        Assert.True(Shown(Panel + "info/stars/ScoreStar_1/star"));
        Assert.Equal("play", Find(Panel + "info/stars/ScoreStar_1/star").GetComponent<Animator>().lastTrigger);
        Assert.False(Shown(Panel + "info/stars/ScoreStar_2/star"));
        string glasses = Text(Panel + "info/targetScore/ingradient1/tf_count");
        // Ten glasses at the start, less at least the two cleared, leaves 0 to 8.
        Assert.InRange(int.Parse(glasses), 0, 8);

        Moves(14);
        // After 15 moves the counter reads 10, so level 10 starts with 25. At ten moves left the
        // extra-moves offer shows on both panels.
        Assert.Equal("10", Text(Panel + "info/moves/tfMovesNum"));
        Assert.True(Shown(Panel + "boosterMain"));
        Assert.True(Find("MainGameVertical(Clone)/boosterMain").activeSelf);
        Moves(4);
        // The offer hides at six moves left and returns at five.
        Assert.False(Shown(Panel + "boosterMain"));
        Moves(1);
        Assert.True(Shown(Panel + "boosterMain"));
        Tap(Panel + "boosterMain");
        Assert.True(Open("BoosterOffer(Clone)"));
        Assert.Equal(BoosterExtraMoves.instance.title, Text("BoosterOffer(Clone)/tfBootsterName"));
        Tap("BoosterOffer(Clone)/buttonClose");

        // The activated lollipop is used on the picked ball, and goes back to its slot.
        Program.Tap(Slot(Panel, 0).gameObject);
        // Tapping the lollipop slot activates it and shows the boosters shadow.
        Assert.True(Shown(Panel + "boosters/shadow"));
        score = Scores.current;
        Assert.True(MatchEngine.Pick(1, 7));
        Assert.Equal((int.Parse(glasses) - 1).ToString(), Text(Panel + "info/targetScore/ingradient1/tf_count"));
        // The picked ball takes away one glass and adds 60 points.
        Assert.Equal(score + 60, Scores.current);
        // The saved boosters string now starts with the lollipop's count, down from 2 to 1.
        Assert.StartsWith("1,", PlayerPrefs.GetString("boosters", ""));
        Assert.False(Shown(Panel + "boosters/shadow"));
        Assert.Equal(Find(Panel + "boosters/boostersHolder").transform, BoosterLolipop.instance.item.transform.parent);
        // No booster is active any more, so a second pick is refused.
        Assert.False(MatchEngine.Pick(7, 2));
    }

    [Fact]
    public void ATimedLevelCountsDownAndEndsOnTimeWithSlotsThatTellWhyTheyAreShut()
    {
        Progress(10);
        Screen.SetResolution(720, 1280, false);
        Play(11);
        const string Vertical = "MainGameVertical(Clone)/";
        Assert.False(Open("MainGame(Clone)"));
        Assert.IsType<TaskReachScoreTime>(TaskManager.currentTask);
        Assert.False(Shown(Vertical + "info/moves"));
        EngineLoop.Run(10);
        // Ten seconds after the start the clock shows 01:20, so the level begins with 90 seconds.
        Assert.Equal("01:20", Text(Vertical + "info/time/tfTimeNum"));
        Assert.False(Globals.inputBlocked);

        Program.Tap(Slot(Vertical, 3).gameObject);
        // Slot 3 is shut because this level doesn't allow it, and slot 4 because it unlocks later;
        // each says so in the hint.
        Assert.Equal("This booster can't be used on this level.", Text("Canvas/BoosterBlocked/tf_hint"));
        Program.Tap(Slot(Vertical, 4).gameObject);
        Assert.Equal("Unlocks after level 12.", Text("Canvas/BoosterBlocked/tf_hint"));

        // Switching to a landscape screen swaps the panels after one frame.
        Screen.SetResolution(1280, 720, false);
        EngineLoop.Frame();
        Assert.True(Open("MainGame(Clone)"));
        Assert.False(Open("MainGameVertical(Clone)"));

        Moves(1, 3);
        // The 81 more seconds run past the 90 allowed. The score is stored at index 10, which is
        // level 11 counted from zero.
        EngineLoop.Run(81);
        Assert.True(Open("LevelCompleted(Clone)"));
        Assert.Equal(Scores.current, Main.user.levelsHistory[10]);
    }

    [Fact]
    public void TheTutorialHighlightsItsStepAndSkipRecordsIt()
    {
        Play(1);
        Assert.True(Shown("Canvas/field/foregroundShadow"));
        Assert.True(Shown(Panel + "info/shadow"));
        Assert.False(Cell.GetCell(2, 2).graphic.shadow.activeSelf);
        Assert.True(Cell.GetCell(0, 0).graphic.shadow.activeSelf);
        Assert.True(Cell.GetBall(3, 4).GetComponent<BoxCollider2D>().enabled);
        Assert.False(Cell.GetBall(4, 4).GetComponent<BoxCollider2D>().enabled);
        // Only the balls at (2,2) and (3,2) may be swapped during this step, so the swaps below
        // are refused.
        Assert.Equal(new[] { Cell.GetBall(2, 2), Cell.GetBall(3, 2) }, Globals.field.allowedSwitches);
        Assert.False(MatchEngine.Swap(3, 3, 3, 4));
        Assert.False(MatchEngine.Swap(4, 4, 3, 4));

        Tap("Tutorial(Clone)/buttonSkip");
        Assert.False(Open("Tutorial(Clone)"));
        // Skipping counts the step as seen, both in memory and in the saved tutorial string.
        Assert.Equal(new[] { 1 }, Main.user.tutorial);
        Assert.Equal("1", PlayerPrefs.GetString("tutorial", ""));
        Assert.False(Shown("Canvas/field/foregroundShadow"));
        Assert.False(Shown(Panel + "info/shadow"));
        Assert.True(Cell.GetBall(4, 4).GetComponent<BoxCollider2D>().enabled);
        Assert.Empty(Globals.field.allowedSwitches);

        Moves(1, 1);
        // All 20 moves are spent, which ends level 1.
        Moves(19);
        Tap("LevelCompleted(Clone)/buttonClose");
        Play(1);
        // The recorded step keeps the tutorial from opening on a replay.
        Assert.False(Open("Tutorial(Clone)"));
    }

    [Fact]
    public void EachTutorialLevelsKeyLaysOutTheLineItsStepShowsAndLevelFivePreparesItsBalls()
    {
        int[] firstField = null;
        for (int id = 1; id <= 4; id++)
        {
            Play(id);
            firstField = firstField ?? Colours();
            // The highlighted cells other than the allowed pair hold one colour, and one ball of
            // the pair brings that colour in.
            Vector2[] pair = Tutorial.Instance.steps[id - 1][0].allowedSwitch.ToArray();
            // Walks all 81 places; i = 10 gives the place (1, 1).
            int[] line = Enumerable.Range(0, 81).Select(i => new Vector2(i / 9, i % 9))
                .Where(place => !Cell.GetCell(place).graphic.shadow.activeSelf && !pair.Contains(place))
                .Select(place => Cell.GetBall(place).color).ToArray();
            Assert.Single(line.Distinct());
            Assert.Single(pair, place => Cell.GetBall(place).color == line[0]);
            Assert.True(MatchEngine.Swap((int)pair[0].x, (int)pair[0].y, (int)pair[1].x, (int)pair[1].y));
            // Every ball in the line, plus the one brought in, scores at least 60. For example, a
            // two-cell line with the swapped ball gives 180.
            Assert.True(Scores.current >= 60 * (line.Length + 1));
            Assert.Equal(id, Main.user.tutorial.Count);
            // Spending the remaining moves ends the level so the loop can go on to the next one.
            Moves(Level.moves, 1);
            Tap("LevelCompleted(Clone)/buttonClose");
            // Leaves time for what runs on the map after a level. After level 3, a booster unlock
            // dialog waits for Continue.
            EngineLoop.Run(3.5f);
            if (id == 3)
            {
                Tap("BoosterUnlocked(Clone)/buttonContinue");
            }
        }
        Play(1);
        // Level 1 lays out the same colours on a replay as it did the first time.
        Assert.Equal(firstField, Colours());
        Moves(Level.moves, 1);
        Tap("LevelCompleted(Clone)/buttonClose");
        EngineLoop.Run(3.5f);

        Play(5);
        // Level 5 starts with a STRIPPED and a WRAPPED ball already placed, and its tutorial
        // opens.
        Assert.Equal(Ball.Type.STRIPPED, Cell.GetBall(6, 3).type);
        Assert.Equal(Ball.Type.WRAPPED, Cell.GetBall(6, 2).type);
        Assert.True(Open("Tutorial(Clone)"));
    }

    static int[] Colours()
    {
        // Reads the colour of every cell in the array's enumeration order, so two fields can be
        // compared.
        return Cell.cells.Cast<Cell>().Select(cell => cell.ball.color).ToArray();
    }

    [Fact]
    public void LevelCompletedRecordsTheScoreUnlocksTheBoosterAndNextOpensTheNextLevel()
    {
        Progress(2);
        Play(3);
        Moves(1, 4);
        Moves(28);
        Assert.False(Open("LevelCompleted(Clone)"));
        // The 30th move ends level 3.
        Moves(1);
        Assert.Equal(Scores.current.ToString(), Text("LevelCompleted(Clone)/tf_score"));
        Assert.True(Shown("LevelCompleted(Clone)/star3"));
        Assert.Equal(Scores.current, Main.user.levelsHistory[2]);
        Assert.EndsWith("," + Scores.current, PlayerPrefs.GetString("levelsHistory", ""));
        Assert.True(Open("BoosterUnlocked(Clone)"));
        // Finishing level 3 unlocks the lollipop and grants three of them.
        Assert.Equal(("Lollipop", 3), (Text("BoosterUnlocked(Clone)/tf_booster_name"), BoosterLolipop.instance.count));

        Tap("LevelCompleted(Clone)/buttonNext");
        Assert.True(LevelCompleted.fromNextButton);
        Assert.True(Shown("Canvas/Map"));
        Assert.True(IconMove.Instance.gameObject.activeSelf);
        EngineLoop.Run(3.5f);
        // The help for the next level waits until the unlock dialog is closed.
        Assert.False(Open("BoosterHelp(Clone)"));
        Tap("BoosterUnlocked(Clone)/buttonContinue");
        EngineLoop.Run(3.5f);
        Assert.True(Open("BoosterHelp(Clone)"));
        Assert.Equal(4, Level.current.id);
    }

    [Fact]
    public void AReplayKeepsTheBestScoreAndAnEpisodeEndAsksForMoreLevels()
    {
        Progress(19);
        Play(2);
        Moves(1, 2);
        Moves(24);
        // The stored best of 1000000 for level 2 stays after the replay.
        Assert.Equal(1000000, Main.user.levelsHistory[1]);
        Assert.Equal(3, Level.GetStarsCount(1800));
        Tap("LevelCompleted(Clone)/buttonClose");
        EngineLoop.Run(3.5f);
        // Closing after a replay returns to the map without opening a level start.
        Assert.False(Open("LevelStart(Clone)"));

        Play(20);
        Moves(1, 5);
        Moves(14);
        Assert.Equal(1, Level.GetStarsCount(Scores.current));
        // Level 20 had no score before, so its first score is stored as it is.
        Assert.Equal(Scores.current, Main.user.levelsHistory[19]);
        Tap("LevelCompleted(Clone)/buttonNext");
        EngineLoop.Run(3.5f);
        Assert.True(Open("UnlockMoreLevelsAskFriends(Clone)"));

        // Once the episode is open, its last level is an ordinary one.
        Main.user.coins = 100;
        // Buying with 100 coins opens episode 2, so finishing level 20 again goes on to level 21.
        Tap("UnlockMoreLevelsAskFriends(Clone)/buttonBuyIdle");
        Play(20);
        Moves(1, 5);
        Moves(14);
        Tap("LevelCompleted(Clone)/buttonNext");
        EngineLoop.Run(3.5f);
        Assert.False(Open("UnlockMoreLevelsAskFriends(Clone)"));
        Assert.Equal(new[] { 2 }, Main.user.unlockedEpisodes);
        Assert.Equal(21, Level.current.id);
    }

    [Fact]
    public void AGlassLevelWantsItsGlassGoneAndACollectingLevelItsIngredients()
    {
        Progress(5);
        Play(6);
        Moves(2, 1);
        // Score alone doesn't finish a glass level: the task stays open past the first star while
        // 10 glasses remain.
        Assert.True(Scores.current > Level.current.scoresStars[0]);
        Assert.False(TaskManager.currentTask.isDone);
        Assert.Equal("10", Text(Panel + "info/targetScore/ingradient1/tf_count"));
        // Nine rows of one colour clear the whole field and every glass with it.
        Moves(1, 9);
        Assert.Equal("0", Text(Panel + "info/targetScore/ingradient1/tf_count"));
        // The remaining 22 moves bring the end dialog.
        Moves(22);
        Assert.True(Open("LevelCompleted(Clone)"));
        Tap("LevelCompleted(Clone)/buttonClose");

        Play(4);
        Moves(1);
        Moves(2, 1);
        Assert.Equal(("0", "3"), (Text(Panel + "info/targetIngradients/ingradient1/tf_count"), Text(Panel + "info/targetIngradients/ingradient2/tf_count")));
        Moves(2, 1);
        // One ingredient kind still outstanding keeps the task open.
        Assert.False(TaskManager.currentTask.isDone);
        Moves(1, 1);
        Assert.Equal("0", Text(Panel + "info/targetIngradients/ingradient2/tf_count"));
        Moves(9);
        Assert.True(Open("LevelCompleted(Clone)"));
    }

    [Fact]
    public void WholeColumnsShiftTheFieldAndInputIsBlockedAsTheRulesSay()
    {
        Progress(7);
        Play(8);
        Assert.True(Cell.GetCell(1, 4).isWhole);
        Assert.Null(Cell.GetBall(8, 0));
        Assert.NotNull(Cell.GetBall(2, 0));
        // Level 8's layout leaves the ball at (8, 0) empty and reports an offset of 1.
        Assert.Equal(1, Level.GetOffset());

        Assert.False(Globals.inputBlocked);
        // Setting tutorialTapStep on its own turns inputBlocked on, and clearing it turns it off.
        Globals.tutorialTapStep = true;
        Assert.True(Globals.inputBlocked);
        Globals.tutorialTapStep = false;
        Tap(Panel + "boosters/boostersHolder/boosterIcon(Clone)");
        Assert.True(Open("BoosterOffer(Clone)"));
        // An open booster offer also blocks input.
        Assert.True(Globals.inputBlocked);
        Tap("BoosterOffer(Clone)/buttonClose");
        Moves(15);
        // Input stays blocked after the 15th move, while no end dialog has opened.
        Assert.True(Globals.inputBlocked);
        Assert.False(Open("LevelCompleted(Clone)"));
    }

    [Fact]
    public void TheMovesAnimationAddsAMoveWithoutASecondOffer()
    {
        Progress(9);
        Play(10);
        Moves(15);
        MovesTextField field = Find(Panel + "info/moves/tfMovesNum").GetComponent<MovesTextField>();
        bool ended = false;
        GameEvents.OnMovesAnimationEnd += () => ended = true;
        // Raising the event starts the counter's animation.
        GameEvents.OnAddMovesAnimationPlay();
        Assert.Equal("playAnimation", field.animator.lastTrigger);
        Tap(Panel + "boosterMain");
        Tap("BoosterOffer(Clone)/buttonClose");
        Moves(1);
        field.OnAnimationPike();
        field.OnAnimationEnd();
        // The animation's peak adds one move to the 9 left, bringing it back to 10, and its end
        // raises OnMovesAnimationEnd.
        Assert.Equal("10", Text(Panel + "info/moves/tfMovesNum"));
        Assert.True(ended);
        // Back at 10 moves, the offer does not show a second time.
        Assert.False(Shown(Panel + "boosterMain"));
    }
}
