using UnityEngine;
using Xunit;

// One class, so that no two tests share the scripts' static instances at once.
public class GameTests
{
    readonly StringWriter output = new StringWriter();
    readonly GameManager game;

    public GameTests()
    {
        Console.SetOut(output);
        game = Program.Build(Program.Load("""
            [{ "lyrics": ["uno", "dos"], "keywords": ["Sol", "luna", "cielo"], "badWords": ["mar"] },
             { "lyrics": ["tres"], "keywords": ["fin"], "badWords": [] }]
            """));
    }

    void Wait(float seconds)
    {
        for (float passed = 0; passed < seconds; passed += 0.5f)
            Program.Frame(0.5f);
    }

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
        Assert.Equal(new[] { false, false, true }, Bubbles.Select(word => word == "mar"));
        Assert.All(game.bubbleSpawner.remainingBubbles, b => Assert.Same(game.bubbleSpawner.canvas.transform, b.transform.parent));
    }
}
