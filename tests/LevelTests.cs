/*
 * Runs Program.Main on scripted input and checks the captured lines, which mix Debug.Log messages
 * with status lines in print order. Runs share the static scene, input and frame counter, so they
 * are kept sequential, and each Main call loads build index 1 again.
 */
using Xunit;

// The console and the engine's static state are shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
    static string[] Run(params string[] lines)
    {
        var output = new StringWriter();
        // The final newline makes the last line readable. An empty string in lines becomes an
        // empty input line: one frame with nothing held.
        Console.SetIn(new StringReader(string.Join("\n", lines) + "\n"));
        Console.SetOut(output);
        Program.Main();
        // The output's trailing newline leaves an empty last element, which is why output[^2] is
        // the last status line.
        return output.ToString().Split(Environment.NewLine);
    }

    [Fact]
    public void Player1WalksWithTheArrowKeys()
    {
        // Ten frames with the key held print 0.9, and one frame with nothing held then prints 1.
        var output = Run("RightArrow *10", "");
        Assert.Equal("scene 1 level | p1 0.9,0 Movement=True DirX=1 DirY=0"
            + " | p2 0,0 LastDirX=0 LastDirY=0 Movement=False DirX=0 DirY=0 | tiles ", output[0]);
        Assert.Contains("| p1 1,0 Movement=False DirX=0 DirY=0 LastDirX=1 LastDirY=0 |", output[1]);
    }

    [Fact]
    public void Player2WalksWithWasd()
    {
        var output = Run("W D *10");
        Assert.Contains("| p1 0,0 LastDirX=0 LastDirY=0 Movement=False DirX=0 DirY=0 | p2 0.9,0.9 Movement=True DirX=1 DirY=1 |", output[0]);
    }

    [Fact]
    public void BannerIsLaidOnlyAtThePoster()
    {
        // A Debug.Log message takes its own index, so output[0] comes before the first line's
        // status line.
        var output = Run("Space", "Poster", "Poster RightArrow *50", "Poster Space", "");
        Assert.Equal("Cannot Set Poster", output[0]);
        Assert.EndsWith("| tiles ", output[1]);
        Assert.Equal("Hit the desired Area", output[2]);
        Assert.EndsWith("| tiles interest@0,3", output[3]);
        Assert.EndsWith("| tiles interest@4,3", output[4]);
        Assert.EndsWith("| tiles banner1@4,2 banner2@5,2 banner3@6,2 interest@4,3", output[5]);
        Assert.EndsWith("| tiles banner1@4,2 banner2@5,2 banner3@6,2", output[6]);
    }

    [Fact]
    public void EscapingWinsOnlyAfterTheBanner()
    {
        var output = Run("Escape", "Poster Space", "Escape");
        Assert.StartsWith("scene 1 level |", output[0]);
        Assert.Equal("Victory", output[^3]);
        Assert.StartsWith("scene 3 victory |", output[^2]);
    }

    [Fact]
    public void TouchingAnEnemyEndsTheGameAfterOneAndAHalfSeconds()
    {
        // The first two lines run 1 + 74 = 75 frames, 1.5 s at 0.02 s each. The level must still
        // be shown after them and game over only after the third line's frame.
        var output = Run("Enemy", "RightArrow *74", "");
        Assert.StartsWith("scene 1 level | p1 0,0 IsDead=True |", output[1]);
        Assert.StartsWith("scene 2 game over |", output[2]);
        // Dying while an arrow key is held stops the player where it died.
        Assert.StartsWith("scene 1 level | p1 0.1,0 ", Run("RightArrow", "Enemy RightArrow *74")[1]);
    }

    [Fact]
    public void MenuButtonLoadsTheMainMenu()
    {
        // Menu is handled while the words are read, before any frame, so the frame loop is skipped
        // and scene 0 is printed.
        Assert.StartsWith("scene 0 main menu |", Run("Menu")[0]);
    }
}
