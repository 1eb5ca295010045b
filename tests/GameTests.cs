/*
 * Plays the game's scenes end to end inside a scripted engine and checks what a player would see.
 * Each fact calls Open, which registers the scenes, resets the engine, sends console output into
 * this instance's log and loads a scene. The fact then drives play through Player presses, clicks,
 * touches, keys and waits. It checks scene names, component fields, PlayerPrefs and logged lines
 * such as "[sound] …" and "[ad] …". Engine, Console.Out, PlayerPrefs and Time.timeScale are static
 * and shared, so tests must run one at a time, as the assembly attribute requires.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each thing a player does, then the rules those rest on. Each test opens the
// example's scene in a fresh world and plays it through the example's input.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new class instance per fact, so every fact starts with an empty log.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// Console output is redirected before the scene loads, so lines written while the scene starts
    /// up land in the log too.
    /// </summary>
    void Open(string scene)
    {
        Scenes.Register();
        Engine.Reset();
        Console.SetOut(log);
        Load(scene);
    }

    /// <summary>
    /// One frame runs after LoadScene, because a Unity scene load only takes effect on the next
    /// frame; without it Scene would still name the old scene.
    /// </summary>
    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    static string Scene => SceneManager.GetActiveScene().name;
    static T Find<T>() => Engine.Find<T>();
    /// <summary>
    /// Returns null when no active object has the name, so Assert.True(Shown(…)) relies on
    /// GameObject converting to false for null.
    /// </summary>
    static GameObject Shown(string name) => Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    /// <summary>
    /// Counts n down to zero, so zero or a negative n runs no frame.
    /// </summary>
    static void Frames(int n) { for (; n > 0; n--) Engine.Frame(); }
    static void Click(GameObject go) => Player.Click(go.transform.position.x, go.transform.position.y);
    static void Touch(GameObject go) => Player.Touch(go.transform.position.x, go.transform.position.y);

    static CardGridManager Grid => Find<CardGridManager>();
    static CardControl Card(GameObject card) => card.GetComponent<CardControl>();
    /// <summary>
    /// The card at index cardChooseNumb in cardList, which carries the choose marker; it is read
    /// afresh each time, so it follows the marker after a match.
    /// </summary>
    static GameObject Marked => Grid.cardList[Grid.cardChooseNumb];

    // Two unmatched cards of one type: the marked card and its partner, or two others.
    static GameObject[] Pair(bool marked = false)
    {
        var open = Grid.cardList.Where(c => !Card(c).isLock).ToList();
        if (marked) return open.Where(c => Card(c).cardTypeNumb == Card(Marked).cardTypeNumb).OrderBy(c => c != Marked).Take(2).ToArray();
        return open.Where(c => c != Marked).GroupBy(c => Card(c).cardTypeNumb).First(g => g.Count() > 1).Take(2).ToArray();
    }

    /// <summary>
    /// The 1.6 s wait gives the grid time to settle the pair before the next move; a wrong pair in
    /// the fact below needs about 1.9 s to turn back.
    /// </summary>
    static void Match(GameObject[] pair)
    {
        Click(pair[0]);
        Click(pair[1]);
        Player.Wait(1.6f);
    }

    [Fact]
    public void Boot_initialises_ads_and_opens_the_menu_once()
    {
        // After 2.9 s the loader still shows; only after 6.4 s in all has the menu opened. The
        // single log line proves it opened once, and each centre object exists exactly once.
        Open("Loading");
        Player.Wait(2.9f);
        Assert.Equal("Loading", Scene);
        Player.Wait(3.5f);
        Assert.Equal("MenuGame", Scene);
        Assert.Single(log.ToString().Split('\n'), l => l == "[scene] MenuGame");
        Assert.Single(log.ToString().Split('\n'), l => l == "Ad Center with 1486550 with Test Mode False");
        foreach (var centre in new[] { "GameConfig", "SceneCenter", "ScoreCenter", "SoundCenter", "UnityAdCenter" })
            Assert.Single(Engine.Objects, g => g.name == centre);
    }

    [Fact]
    public void Menu_shows_the_best_score_and_play_opens_the_choice()
    {
        // The best score is 0 on a fresh menu and reads 7 after a character game ends with 7
        // points.
        Open("MenuGame");
        Assert.Equal("0", Find<MenuControl>().highScoreText.text);
        Load("CharacterGame");
        Player.Press("start");
        ScoreCenter.instance.GetMoreScore(7);
        Player.Press("over");
        Player.Press("menu");
        Assert.Equal("7", Find<MenuControl>().highScoreText.text);
        Player.Press("play");
        Assert.Equal("ChooseMission", Scene);
    }

    [Fact]
    public void Scene_buttons_open_their_scenes_and_an_unknown_scene_loads_nothing()
    {
        Open("ChooseMission");
        // The choice scene is reloaded before each press, so every button starts from the same
        // place. "credits" leaves the scene unchanged because loading Credits fails and only logs
        // an error.
        foreach (var (button, scene) in new[] { ("classic", "GameLevelDefault"), ("challenge2", "GameLevelChallenge"), ("level3", "GameLevel3"),
            ("choose", "ChooseMission"), ("menu", "MenuGame"), ("credits", "ChooseMission") })
        {
            Load("ChooseMission");
            Player.Press(button);
            Assert.Equal(scene, Scene);
        }
        // The stored level is read once, after every button in the list has been pressed.
        Assert.Equal(2, PlayerPrefs.GetInt("LevelSelected", 0));
        Assert.Contains("[error] Scene 'Credits' couldn't be loaded", log.ToString());
        SceneCenter.instance.GoToDefaultGameScene();
        Engine.Frame();
        Assert.Equal("GameLevelDefault", Scene);
        Load("MenuGame");
        Player.Press("compare");
        Assert.Equal("FrenzyGame", Scene);
    }

    [Fact]
    public void Classic_game_is_played_to_the_over_panel()
    {
        Open("GameLevelDefault");
        Assert.Equal(30, Grid.cardList.Count);
        // Card types range from 1 to 6, and each type appears an even number of times, so every
        // card has a partner.
        Assert.All(Grid.cardList.GroupBy(c => Card(c).cardTypeNumb), g => Assert.True(g.Key >= 1 && g.Key <= 6 && g.Count() % 2 == 0));
        Assert.All(Grid.cardList, c => Assert.False(Card(c).isFaceUp));
        // The timer is frozen until start is pressed.
        Assert.Equal(0, Time.timeScale);
        Player.Press("start");
        Player.Wait(1.1f);
        Assert.Equal((Vector2)Marked.transform.position, (Vector2)Grid.currentCardChooseEffect.transform.position);
        while (Grid.cardDoneList.Count < 30) Match(Pair(true));
        var score = ScoreCenter.instance.currentScore;
        Assert.True(Shown("OverPanel"));
        Assert.Equal(score + "", Shown("TotalScore").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(Grid.GetComponent<CardPlayGUIControl>().timeCount.ToString("n0"), Shown("Time").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Contains("[sound] GameOver", log.ToString());
        Assert.Contains("[ad] rewardedVideo shown", log.ToString());
        Assert.Equal(score, PlayerPrefs.GetInt("HighestScore", 0));
        // Only the first 28 done cards are checked against lkFinalLocation.
        Assert.All(Grid.cardDoneList.Take(28), c => Assert.Equal(Grid.lkFinalLocation.position, c.transform.position));
    }

    [Fact]
    public void A_pair_scores_two_or_five_with_the_marked_card_and_a_wrong_pair_turns_back()
    {
        Open("GameLevelDefault");
        Player.Press("start");
        Player.Wait(1.1f);
        var marker = Grid.currentCardChooseEffect.transform.position;
        var plain = Pair();
        // Touch also plays a move: a plain pair scores 2.
        Touch(plain[0]);
        Touch(plain[1]);
        Assert.Equal(2, ScoreCenter.instance.currentScore);
        // A card that is already matched does not become firstCard.
        Click(plain[0]);
        Assert.Null(Grid.firstCard);
        Player.Wait(1.6f);
        Assert.Equal(marker, Grid.currentCardChooseEffect.transform.position);
        // A pair that includes the marked card scores 5, so the total goes from 2 to 7.
        Match(Pair(true));
        Assert.Equal(7, ScoreCenter.instance.currentScore);
        // Marked is read again after the match, so it names a newly marked card that is not yet
        // done.
        Assert.DoesNotContain(Marked, Grid.cardDoneList);

        var first = Grid.cardList.First(c => !Card(c).isLock);
        var other = Grid.cardList.First(c => !Card(c).isLock && Card(c).cardTypeNumb != Card(first).cardTypeNumb);
        Click(first);
        // Clicking the same card twice keeps it as firstCard and leaves one touch effect, not two.
        Assert.Single(Engine.Objects, g => g.name == "TouchEffect(Clone)");
        Click(first);
        Assert.Equal(first, Grid.firstCard);
        Click(other);
        // At 1.2 s a wrong pair is still face up with its effects gone. By 1.9 s both cards are
        // face down, with y near 180, and the score stays unchanged.
        Player.Wait(1.2f);
        Assert.True(Card(first).isFaceUp && Card(other).isFaceUp);
        Assert.DoesNotContain(Engine.Objects, g => g.name == "TouchEffect(Clone)");
        Player.Wait(0.7f);
        Assert.False(Card(first).isFaceUp || Card(other).isFaceUp);
        Assert.InRange(first.transform.eulerAngles.y, 170, 180);
        Assert.Equal(7, ScoreCenter.instance.currentScore);
    }

    [Fact]
    public void Challenge_counts_down_refills_the_slots_and_completes_at_the_goal()
    {
        // In the challenge, the goal starts at 50 and counts down by two per pair.
        Open("GameLevel1");
        var goal = Shown("CardLeft").GetComponent<UnityEngine.UI.Text>();
        Assert.Equal("Card Left: 50", goal.text);
        Player.Press("start");
        var pair = Pair();
        var slots = pair.Select(c => c.transform.position).ToArray();
        Match(pair);
        Assert.Equal("Card Left: 48", goal.text);
        Assert.Equal(32, Grid.cardList.Count);
        // Refill cards are appended at indices 30 and 31, in the slots the matched pair left.
        Assert.Equal(slots, Grid.cardList.Skip(30).Select(c => c.transform.position));
        while (Grid.cardDoneList.Count < 50) Match(Pair());
        Assert.Equal("Game Complete", goal.text);
        Assert.True(Shown("OverPanel"));
    }

    [Fact]
    public void Challenge_goal_follows_the_stored_level()
    {
        Open("ChooseMission");
        // Levels 1 to 3 map to goals of 50, 100 and 200; level 7 falls back to 50. The goal is
        // taken from the stored level, not from the scene's name.
        foreach (var (level, goal) in new[] { (1, 50), (2, 100), (3, 200), (7, 50) })
        {
            PlayerPrefs.SetInt("LevelSelected", level);
            Load("GameLevel2");
            Assert.Equal(goal, Find<CardGridChallenge>().goalCardNumber);
            Assert.Equal("Card Left: " + goal, Shown("CardLeft").GetComponent<UnityEngine.UI.Text>().text);
        }
    }

    [Fact]
    public void Card_game_pauses_resumes_restarts_and_goes_to_the_menu()
    {
        Open("GameLevelDefault");
        Player.Press("start");
        Assert.False(Shown("StartPanel"));
        // The clock shows 2 after 2 s of play and stays at 2 through a further second of pause,
        // because timeScale is 0.
        Player.Wait(2);
        Player.Press("pause");
        Assert.True(Shown("FrontDrop") && Shown("PausePanel"));
        Assert.Equal(0, Time.timeScale);
        Player.Wait(1);
        Assert.Equal("2", Shown("Clock").GetComponent<UnityEngine.UI.Text>().text);
        Player.Press("resume");
        Assert.False(Shown("FrontDrop") || Shown("PausePanel"));
        Assert.Equal(1, Time.timeScale);
        var grid = Grid;
        Player.Press("pause");
        Player.Press("restart");
        // Restart reloads the scene, so Grid returns a different instance.
        Assert.NotEqual(grid, Grid);
        Assert.True(Shown("StartPanel"));
        Player.Press("start");
        Player.Press("pause");
        Player.Press("menu");
        Assert.Equal("MenuGame", Scene);
    }

    [Fact]
    public void Card_turns_over_and_glides()
    {
        Open("GameLevelDefault");
        Player.Press("start");
        Player.Wait(0.6f);
        var card = Card(Grid.cardList[0]);
        // A second FlipCard while the card is still turning has no effect, so the card ends face
        // up. Face up means y below 10; face down means y between 170 and 180.
        card.FlipCard();
        card.FlipCard();
        Player.Wait(0.6f);
        Assert.True(card.isFaceUp);
        Assert.True(card.transform.eulerAngles.y < 10);
        card.FlipCard();
        Player.Wait(0.6f);
        Assert.False(card.isFaceUp);
        Assert.InRange(card.transform.eulerAngles.y, 170, 180);
        var other = Card(Grid.cardList[1]);
        // After other is locked, card turns back by 1.5 s and other stays face up.
        card.FlipCardAround();
        other.FlipCardAround();
        Player.Wait(0.6f);
        Assert.True(card.isFaceUp);
        other.LockCard();
        Player.Wait(1.5f);
        Assert.False(card.isFaceUp);
        Assert.True(other.isFaceUp);
        card.LockCard();
        // FlipCardUp does nothing on a locked card.
        card.FlipCardUp();
        Assert.False(card.isFaceUp);
        card.SetDestination(new Vector3(1, 1), 0.5f);
        Player.Wait(0.55f);
        Assert.Equal(new Vector3(1, 1), card.transform.position);
        // With a 1 s delay and a 0.5 s glide, the card is still at (1, 1) at 0.9 s and reaches (2,
        // 2) by 1.6 s.
        card.SetDestinationDelay(new Vector3(2, 2), 0.5f, 1);
        Player.Wait(0.9f);
        Assert.Equal(new Vector3(1, 1), card.transform.position);
        Player.Wait(0.7f);
        Assert.Equal(new Vector3(2, 2), card.transform.position);
    }

    [Fact]
    public void Score_is_shown_a_point_a_frame_and_the_best_only_rises()
    {
        Open("CharacterGame");
        var score = ScoreCenter.instance;
        score.GotCoinScore();
        // displayScore steps one point per frame toward currentScore: a coin gives 10, which shows
        // as 4 after four frames and as "10" after fourteen.
        Frames(4);
        Assert.Equal(4, score.displayScore);
        Frames(10);
        Assert.Equal("10", Shown("Score").GetComponent<UnityEngine.UI.Text>().text);
        // When currentScore drops to 7, the display steps down one per frame: from 10 to 8 in two
        // frames.
        score.currentScore = 7;
        Frames(2);
        Assert.Equal(8, score.displayScore);
        score.SetHighestScore();
        score.ResetScore();
        Assert.Equal(0, score.displayScore + score.currentScore);
        // Saving again after the reset leaves the best at 7, because a lower score never replaces
        // it.
        score.SetHighestScore();
        Assert.Equal(7, score.GetHighestScore());
    }

    [Fact]
    public void Character_game_starts_pauses_resumes_and_ends()
    {
        Open("CharacterGame");
        Assert.Equal(0, Time.timeScale);
        // Points gained before start are cleared when start is pressed.
        ScoreCenter.instance.GetMoreScore(3);
        Player.Press("start");
        Assert.False(Shown("start"));
        Assert.Equal(0, ScoreCenter.instance.currentScore);
        Assert.Equal(1, Time.timeScale);
        Player.Press("pause");
        Assert.True(Shown("BackDrop") && Shown("PausePanel"));
        Assert.Equal(0, Time.timeScale);
        Player.Press("resume");
        Assert.False(Shown("PausePanel"));
        Assert.Equal(1, Time.timeScale);
        ScoreCenter.instance.GetMoreScore(4);
        Player.Press("over");
        Assert.Equal("4", Shown("TotalScore").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Contains("[sound] GameOver", log.ToString());
        Assert.Equal(0, Time.timeScale);
        Player.Press("restart");
        Assert.True(Shown("start"));
        Assert.False(Shown("OverPanel"));
    }

    /// <summary>
    /// Counts only the direct children that are active themselves.
    /// </summary>
    static int Items(GameObject side) => side.transform.Cast<Transform>().Count(c => c.gameObject.activeSelf);
    /// <summary>
    /// Takes the texture of the first child's RawImage.
    /// </summary>
    static Texture Picture(GameObject side) => side.transform.Cast<Transform>().First().GetComponent<UnityEngine.UI.RawImage>().texture;

    /// <summary>
    /// Names the button for the side with more active items, or "equal" on a tie.
    /// </summary>
    static string Answer(GameControlCenter game)
    {
        int left = Items(game.leftSide), right = Items(game.rightSide);
        return left > right ? "left" : left < right ? "right" : "equal";
    }

    [Fact]
    public void Compare_game_scores_right_answers_and_shows_a_combo()
    {
        Open("FrenzyGame");
        var game = Find<GameControlCenter>();
        var ui = FrenzyUICenter.instance;
        Assert.NotEqual(Picture(game.leftSide), Picture(game.rightSide));
        // Each right answer adds 10 and hides the guide.
        Player.Press(Answer(game));
        Assert.Equal(10, ui.currentScore);
        Assert.False(Shown("Guide"));
        // No floating text appears for the second to fourth answers in a row; on the fifth answer,
        // "Combo 4" appears.
        for (var i = 0; i < 3; i++) Player.Press(Answer(game));
        Assert.DoesNotContain(Engine.Objects, g => g.name == "FloatingText(Clone)");
        Player.Press(Answer(game));
        Assert.Equal("Combo 4", Shown("FloatingText(Clone)").GetComponent<UnityEngine.UI.Text>().text);
        Player.Wait(1.1f);
        Assert.False(Shown("FloatingText(Clone)"));
        Assert.Equal("50", ui.scoreText.text);
        Assert.Equal("Combo 5", ui.comboText.text);
        // The bar's fill is lkValue / 100, checked to three decimals.
        Assert.Equal(Find<CircleProcess>().lkValue / 100, Find<CircleProcess>()._bar.fillAmount, 3);
    }

    [Fact]
    public void Compare_judges_each_side_and_the_combo_window_runs_out()
    {
        Open("FrenzyGame");
        var game = Find<GameControlCenter>();
        foreach (var (hiddenLeft, hiddenRight, choice, right) in new[] { (1, 3, "left", true), (3, 1, "left", false), (3, 1, "right", true),
            (1, 3, "right", false), (2, 2, "equal", true), (2, 2, "left", false), (1, 3, "equal", false) })
        {
            var before = FrenzyUICenter.instance.currentScore;
            // The answer is judged against leftSideNumber and rightSideNumber as set here, not
            // against the items shown.
            game.leftSideNumber = hiddenLeft;
            game.rightSideNumber = hiddenRight;
            Player.Press(choice);
            Assert.Equal(right ? before + 10 : before, FrenzyUICenter.instance.currentScore);
        }
        // The last table row was wrong, so two right answers now leave comboNumber at 1.
        game.RightChoose();
        game.RightChoose();
        Assert.Equal(1, game.comboNumber);
        game.WrongChoose();
        game.RightChoose();
        // A wait of 3.1 s lets the combo window run out, so the next right answer leaves
        // comboNumber at 0.
        Player.Wait(3.1f);
        game.RightChoose();
        Assert.Equal(0, game.comboNumber);
        // With lkValue at 250, the bar shows half full after one frame.
        Find<CircleProcess>().lkValue = 250;
        Engine.Frame();
        Assert.Equal(0.5f, Find<CircleProcess>()._bar.fillAmount, 2);
    }

    [Fact]
    public void Ads_show_the_video_and_the_reward_placements()
    {
        Open("Loading");
        UnityAdCenter.instance.ShowAd();
        Assert.Contains("[ad] video shown", log.ToString());
        UnityAdCenter.instance.ShowRewardVideoAd();
        // A rewarded video is followed straight away by its reward line.
        Assert.Contains("[ad] rewardedVideo shown\nAd finish and get more Hint", log.ToString());
    }

    [Fact]
    public void Sounds_play_on_the_one_source()
    {
        Open("Loading");
        SoundCenter.instance.GameOverSound();
        SoundCenter.instance.PlayStarSound();
        // Both sounds play on soundFX, so its clip is the last one played.
        Assert.Contains("[sound] GameOver\n[sound] Star", log.ToString());
        Assert.Equal(SoundCenter.instance.starClip, SoundCenter.instance.soundFX.clip);
    }

    [Fact]
    public void Player_moves_and_slashes_the_enemy_standing_still()
    {
        Open("CharacterGame");
        Player.Press("start");
        var player = Find<BasicMoving>();
        var enemy = Find<Ani2DControl>();
        // Half axis for 1.2 s moves the player to about x = 3.
        Player.Axis(0.5f, 0);
        Player.Wait(1.2f);
        Assert.Equal(3, player.transform.position.x, 1);
        Player.Key(KeyCode.Space);
        // A slash leaves the enemy's 5 HP untouched while the enemy is out of reach.
        Assert.Equal(5, enemy.currentHP);
        var x = player.transform.position.x;
        // A second slash holds the player still for 0.2 s; movement resumes by 0.6 s.
        Player.Key(KeyCode.Space);
        Player.Wait(0.2f);
        Assert.Equal(5, enemy.currentHP);
        Assert.Equal(x, player.transform.position.x);
        Player.Wait(0.4f);
        Assert.True(player.transform.position.x > x);
        Assert.Equal(5, player.TakeDamage(5));
    }

    [Fact]
    public void Enemy_walks_its_path_facing_its_way_and_dies()
    {
        Open("CharacterGame");
        Player.Press("start");
        var enemy = Find<Ani2DControl>();
        Player.Wait(0.5f);
        // By 0.5 s the enemy rises at x = 3, facing right with a positive x scale. By 5 s it turns
        // left, and by 10 s it stands at (-2, 2).
        Assert.True(enemy.transform.position.y > -2 && enemy.transform.position.x == 3);
        Assert.True(enemy.transform.localScale.x > 0);
        Player.Wait(4.5f);
        Assert.True(enemy.transform.position.x < 3 && enemy.transform.localScale.x < 0);
        Player.Wait(5);
        Assert.Equal(new Vector3(-2, 2), enemy.transform.position);
        // TakeDamage returns the damage taken: 5 from a live enemy with 5 HP, and 0 once it is
        // dead.
        Assert.Equal(5, enemy.TakeDamage(5));
        Assert.Equal(0, enemy.TakeDamage(5));
        Assert.True(enemy.isDying);
        Assert.Null(enemy.GetComponent<Collider2D>());
        Assert.Equal(true, enemy.animator.parameters["Dying"]);
    }

    [Fact]
    public void Dead_enemy_stops_walking_and_takes_no_more_damage()
    {
        Open("CharacterGame");
        Player.Press("start");
        var enemy = Find<Ani2DControl>();
        Player.Wait(0.5f);
        // A 10-point hit on 5 HP leaves currentHP at 0, not below it. The enemy then stops moving
        // and drops out of the enemy layer's overlap.
        enemy.TakeDamage(10);
        var at = enemy.transform.position;
        Player.Wait(1);
        Assert.Equal(at, enemy.transform.position);
        Assert.Equal(0, enemy.TakeDamage(5));
        Assert.Equal(0, enemy.currentHP);
        Assert.DoesNotContain(Physics2D.OverlapCircleAll(at, 1, 1 << Scenes.EnemyLayer), c => c.gameObject == enemy.gameObject);
    }

    [Fact]
    public void Pointer_follower_moves_to_the_mouse()
    {
        Open("CharacterGame");
        // A click moves the pointer follower to the clicked point.
        Player.Click(1, 2);
        Assert.Equal(new Vector3(1, 2), Shown("Pointer").transform.position);
    }

    [Fact]
    public void Touch_spawns_an_item_at_its_point()
    {
        Open("CharacterGame");
        // A touch and a direct lkCreateItem call each spawn one item at their own point, in that
        // order.
        Player.Touch(1, 1);
        Find<GamePlayControl>().lkCreateItem(new Vector2(-1, 0));
        Assert.Equal(new[] { new Vector3(1, 1), new Vector3(-1, 0) },
            Engine.Objects.Where(g => g.name == "Item(Clone)").Select(g => g.transform.position));
    }
}
