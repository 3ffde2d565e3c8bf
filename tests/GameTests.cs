/*
 * Runs the game through the stub engine with xunit. Load rebuilds scene 0 and returns its UI, and
 * Play holds the given keys for a number of frames. Each test checks one area: player stats, boss
 * movement, damage and the win and lose panels, or Main's console loop.
 */
using UnityEngine;
using Xunit;

// One class: the engine's state is static, so these run one after another.
public class GameTests
{
    /// <summary>
    /// Time.timeScale is reset because other tests leave it at 0.05 or 0.5, and deltaTime depends
    /// on it.
    /// </summary>
    static UI Load()
    {
        Time.timeScale = 1;
        Engine.Load(0);
        return GameObject.Find("UI").GetComponent<UI>();
    }

    static void Play(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++)
        {
            Input.Hold(keys);
            Engine.Frame();
        }
    }

    [Fact]
    public void PlayerTakesItsTilesNewColourEveryChangeColorTime()
    {
        var player = Load().player;
        var tile = GameObject.Find("Tile 10").GetComponent<SpriteRenderer>();
        Play(3);
        var color = tile.color;
        Assert.Equal(1.5, color.r + color.g + color.b, 4);
        Assert.Equal(1 + color.r, player.swordLength, 4);
        Assert.Equal(200 * color.g, player.rotateSpeed, 3);
        Assert.Equal(2 + 3 * color.b, player.moveSpeed, 4);
        Assert.Equal(player.swordLength / 3, player.transform.GetChild(0).localScale.x, 4);
        Assert.Equal(new Vector3(5, 5, -10), GameObject.Find("Main Camera").transform.position);
        Play(1, KeyCode.D);
        Assert.Equal(5 + player.moveSpeed * 0.02, player.transform.position.x, 4);
        // With 0.02 s frames, the 3 s changeColorTime is 150 frames: 144 frames in the colour
        // holds, and 164 frames in it has changed.
        Play(140);
        Assert.Equal(color, tile.color);
        Play(20);
        Assert.NotEqual(color, tile.color);
    }

    [Fact]
    public void BossHeadsForATargetAndTurnsAtAnEdge()
    {
        var boss = Load().boss;
        Play(2);
        Assert.InRange(boss.targetPosi.x, -20, 19);
        var start = boss.transform.position;
        Play(1);
        Assert.Equal((start + Vector3.Normalize(boss.targetPosi - start) * 3 * 0.02f).y, boss.transform.position.y, 4);
        // At x = 20 the 1 x 1 body overlaps the right Edge, which spans 20..22.
        boss.transform.position = new Vector3(20, 0, 0);
        Play(1);
        Assert.Equal(0, boss.timer);
    }

    [Fact]
    public void SwordsAndBodiesTakeHealthUntilWinOrLose()
    {
        var ui = Load();
        ui.boss.transform.position = ui.player.transform.position;
        Play(2);
        Assert.Equal((9, 8), (ui.boss.currentHP, ui.player.currentHP));
        Assert.Equal(new Vector2(360, 50), ui.bossBar.sizeDelta);
        (ui.boss.currentHP, ui.player.currentHP) = (0, 0);
        Play(1);
        // The UI's children are the two bars, then Panel, Win, Lose and Help, so indices 2..5 are
        // the panels.
        Assert.All(Enumerable.Range(2, 4), i => Assert.True(ui.transform.GetChild(i).gameObject.activeSelf));
        Assert.False(ui.boss.gameObject.activeSelf);
        Assert.Equal(0.05f, Time.timeScale);
        Assert.False(ui.player.GetComponent<SpriteRenderer>().enabled);
        Assert.False(ui.player.GetComponent<Collider2D>().enabled);
        Assert.False(ui.player.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void StartPlaysALineAFrameRestartsOnRAndQuitsOnEscape()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        // The loop stops after the escape frame, so the last line is never read and three lines
        // are printed.
        Console.SetIn(new StringReader("d\nr\nescape\nD\n"));
        Time.timeScale = 0.5f;
        Program.Main();
        var lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(3, lines.Length);
        Assert.StartsWith("player (5.05, 5) hp 10", lines[0]);
        Assert.StartsWith("player (5, 5) hp 10", lines[1]);
        Assert.Equal(1, Time.timeScale);
    }
}
