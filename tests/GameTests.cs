/*
 * Each test builds a fresh scene from a two-verse song and records everything the stubs print. The
 * first verse has keywords Sol, luna and cielo and the bad word mar. The second has fin and nube.
 * Assertions read that printed output and the game's fields. Wait advances time in half-second
 * frames. Sing presses start and waits until the field opens with bubbles.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// One class, so that no two tests share the scripts' static instances at once.
public class GameTests
{
    /// <summary>
    /// Text fields and audio sources print here, so this is where sung lines and played clips are
    /// checked.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    readonly GameManager game;

    /// <summary>
    /// xUnit makes a new instance for each test, so each one gets its own scene.
    /// </summary>
    public GameTests()
    {
        // The output is redirected before Build, so the StartSound that plays during Start is
        // captured.
        Console.SetOut(output);
        game = Program.Build(Program.Load("""
            [{ "lyrics": ["uno", "dos"], "keywords": ["Sol", "luna", "cielo"], "badWords": ["mar"] },
             { "lyrics": ["tres"], "keywords": ["fin"], "badWords": ["nube"] }]
            """));
    }

    /// <summary>
    /// Steps are 0.5 s, so Wait(2.5f) runs five frames (0, 0.5, 1, 1.5, 2) and Wait(5) runs ten.
    /// </summary>
    void Wait(float seconds)
    {
        for (float passed = 0; passed < seconds; passed += 0.5f)
            Program.Frame(0.5f);
    }

    void Sing()
    {
        Program.StartButton.StartGame();
        Wait(5);
    }

    void Submit(params string[] words)
    {
        foreach (var word in words)
            game.PlayerSubmit(word);
    }

    /// <summary>
    /// The texts come in the spawner's list order.
    /// </summary>
    string[] Bubbles => game.bubbleSpawner.remainingBubbles.Select(b => b.bubbleText.text).ToArray();

    [Fact]
    public void StartButtonSingsTheFirstVerseThenOpensTheInputWithBubbles()
    {
        Assert.Contains("♪ StartSound", output.ToString());
        Assert.False(game.textInput.gameObject.activeSelf);

        Program.StartButton.StartGame();
        Assert.True(game.enemyText.transform.parent.gameObject.activeSelf);
        Assert.True(AudioManager.instance.MusicLoop.isPlaying);
        Assert.EndsWith("EnemyText: uno\n", output.ToString());

        Wait(5);
        Assert.True(game.textInput.gameObject.activeSelf);
        // Three bubbles are expected, with the bad word last.
        Assert.Equal(new[] { false, false, true }, Bubbles.Select(word => word == "mar"));
        Assert.All(game.bubbleSpawner.remainingBubbles, b => Assert.Same(game.bubbleSpawner.canvas.transform, b.transform.parent));
    }

    [Fact]
    public void EnemySingsEachLineWithADialogueClipWhileTheInputStaysClosed()
    {
        Program.StartButton.StartGame();
        Wait(2.5f);
        // After 2.5 s both lines of the first verse are sung, each preceded by a voice clip.
        Assert.Matches("♪ voz\\d\nEnemyText: uno\n♪ voz\\d\nEnemyText: dos\n$", output.ToString());
        Assert.False(game.textInput.gameObject.activeSelf);
    }

    [Fact]
    public void TypingACharacterPlaysATypingClip()
    {
        game.PlayerInput("s");
        Assert.Matches("♪ tecla\\d\n$", output.ToString());
    }

    [Fact]
    public void AKeywordInAnyCasePopsItsBubblesPlaysAPopAndClearsTheField()
    {
        Sing();
        var word = Bubbles[0];
        game.textInput.text = word;
        // The field holds the word, but the submission is upper-case, so the match must ignore
        // case.
        Submit(word.ToUpper());
        Assert.DoesNotContain(word, Bubbles);
        Assert.Matches("♪ pop\\d\n$", output.ToString());
        Assert.Equal("", game.textInput.text);
    }

    [Fact]
    public void AKeywordTypedTwiceIsWrongTheSecondTimeAndPopsNothing()
    {
        Sing();
        Submit("sol");
        var before = Bubbles;
        // The second "sol" must change no bubble and play only the wrong sound.
        Submit("sol");
        Assert.Equal(before, Bubbles);
        Assert.EndsWith("♪ WrongSource\n", output.ToString());
    }

    [Fact]
    public void TypingEveryKeywordSingsTheNextVerseWithNoBubblesMeanwhile()
    {
        Sing();
        Submit("sol", "luna", "cielo");
        Assert.Equal(1, game.songIndex);
        Assert.True(game.isEnemySinging);
        Assert.Contains("EnemyText: tres\n", output.ToString());
        Assert.Empty(Bubbles);
    }

    [Fact]
    public void AfterTheLastVerseTheLoopStopsTheEndMusicPlaysAndTheGameQuits()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Sing();
        Submit("sol", "luna", "cielo");
        Wait(2.5f);
        Submit("fin");
        Assert.False(AudioManager.instance.MusicLoop.isPlaying);
        // MusicEnd must play exactly once, even though the game ends.
        Assert.Single(output.ToString().Split('\n'), line => line == "♪ MusicEnd");
        Assert.Equal(2, game.songIndex);
        Assert.False(game.isOn);
        Assert.True(quit);
        Assert.Empty(Bubbles);
    }

    [Fact]
    public void EachFrameSelectsTheInputField()
    {
        // A zero-second frame runs Update but lets no coroutine wait end.
        Program.Frame(0);
        Assert.Same(game.textInput.gameObject, EventSystem.current.currentSelectedGameObject);
    }

    [Fact]
    public void ANewSetAppearsOnlyWhenNoKeywordBubbleIsLeftAndTakesAKeywordWhenNoBadWordIsLeft()
    {
        Sing();
        var spawner = game.bubbleSpawner;
        spawner.DestroyAllBubbles();
        spawner.SpawnBubble("sol");
        spawner.SpawnBubble("luna");
        spawner.SpawnBubble("mar");
        Submit("sol");
        // A keyword bubble (luna) is still left, so no new set appears.
        Assert.Equal(new[] { "luna", "mar" }, Bubbles);
        spawner.DestroyAllBubbles();
        spawner.SpawnBubble("luna");
        Submit("luna");
        // With no keyword bubble left, a new set spawns. Sol and luna are already typed, so cielo
        // fills both keyword places beside mar.
        Assert.Equal(new[] { "cielo", "cielo", "mar" }, Bubbles);
        spawner.remainingBadwords.Clear();
        // With no bad word left, the extra bubble is a keyword, added as the fourth.
        spawner.TrySpawnBadRemaining();
        Assert.Equal("cielo", Bubbles[3]);
    }
}
