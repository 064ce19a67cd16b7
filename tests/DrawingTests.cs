/*
 * Drives the Game scene with scripted touch, mouse and frame commands and checks how a stroke
 * becomes a line: renderer points, child box colliders, ink cost, physics body and the drops that
 * follow release. Other cases cover an obstacle that blocks or invalidates segments, the pencil
 * cursor, and the tutorial hint and its rotation. They also check the hint button's payment order:
 * stored hints first, then coins, then a rewarded ad. Tests that need a particular level set
 * LevelData.Instance.currentLevel before the scene command.
 */
using UnityEngine;
using Water;
using Xunit;

public class DrawingTests : PlayTest
{
    /// <summary>
    /// Evaluated on every access, so it follows the controller of whichever Game scene was loaded
    /// last.
    /// </summary>
    static DrawController Draw => DrawController.Instance;

    /// <summary>
    /// Compares the length of the difference vector, so z counts too.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float within = 0.01f)
    {
        Assert.True((expected - actual).magnitude < within, expected + " != " + actual);
    }

    [Fact]
    public void AStrokeBecomesASimulatedLineAndStartsTheWater()
    {
        LevelData.Instance.currentLevel = 12;
        // The first move is only 0.04 from the touch, yet it already gives the renderer a second
        // point.
        Run("scene Game", "frames 1", "touch -1 1", "frames 1", "move -0.96 1", "frames 1");
        Assert.Equal(2, Draw.lineRenderer.positionCount);
        Run("move -0.5 1.5", "frames 1", "move 0 1.5", "frames 1");
        var line = Draw.CurrentLine;
        Assert.Equal(4, Draw.lineRenderer.positionCount);
        Assert.Equal(3, line.GetComponentsInChildren<BoxCollider2D>().Length);
        Assert.Equal(1.2071f, Draw.InkUsed, 3);
        // The line stays unsimulated while the finger is down, so it cannot fall during drawing.
        Assert.False(line.rb.simulated);

        var log = Run("release", "frames 1", "dump");
        // The stroke spans x from -1 to 0 and y from 1 to 1.5, so release moves the transform to
        // the box centre (-0.5, 1.25). The first point (-1, 1) is then stored relative to it as
        // (-0.5, -0.25).
        Near(new Vector3(-0.5f, 1.25f), line.transform.position);
        Near(new Vector3(-0.5f, -0.25f), line.lineRenderer.GetPosition(0));
        Near(new Vector3(-0.75f, 1.25f), line.transform.GetChild(1).position);
        Assert.True(line.rb.simulated);
        // The expected mass, 0.6036, is half the 1.2071 of ink used.
        Assert.Equal(0.6036f, line.rb.mass, 3);
        Assert.Contains("drop(Clone) x20", log);
        Assert.Equal(DrawController.DrawMode.Disabled, Draw.CurrentDrawMode);

        // A second stroke after release leaves no line, no renderer points and no extra ink,
        // because drawing stays disabled.
        Run("touch 1 1", "frames 1", "move 1 2", "frames 1", "release", "frames 1");
        Assert.Null(Draw.CurrentLine);
        Assert.Equal(0, Draw.lineRenderer.positionCount);
        Assert.Equal(1.2071f, Draw.InkUsed, 3);
    }

    [Fact]
    public void TheMouseDrawsWithoutTouches()
    {
        LevelData.Instance.currentLevel = 12;
        Run("scene Game", "frames 1", "mouse -1 1", "frames 1", "move -0.96 1", "frames 1");
        Assert.Equal(2, Draw.lineRenderer.positionCount);
    }

    [Fact]
    public void TheObstacleBlocksDrawing()
    {
        LevelData.Instance.currentLevel = 12;
        Run("scene Game", "frames 1", "touch 2 0", "frames 1");
        Assert.Null(Draw.CurrentLine);
        // Dragging from (1, 0) to (3, 0) puts the segment in both renderers but costs no ink.
        Run("release", "frames 1", "touch 1 0", "frames 1", "move 3 0", "frames 1");
        Assert.Equal(2, Draw.lineRenderer.positionCount);
        Assert.Equal(2, Draw.invalidLineRenderer.positionCount);
        Assert.Equal(0, Draw.InkUsed);
        // Turning to (1, 1) clears the invalid renderer. The ink of 1 is the length from (1, 0) to
        // (1, 1) alone.
        Run("move 1 1", "frames 1");
        Assert.Equal(3, Draw.lineRenderer.positionCount);
        Assert.Equal(0, Draw.invalidLineRenderer.positionCount);
        Assert.Equal(1, Draw.InkUsed, 3);
    }

    [Fact]
    public void ThePencilFollowsTheFingerAndFades()
    {
        LevelData.Instance.currentLevel = 12;
        Run("scene Game", "frames 1", "touch 1 1", "frames 1", "move 1.5 1.2", "frames 1");
        Near(new Vector3(1.5f, 1.2f), Draw.pencil.transform.localPosition);
        Assert.Equal(1, Draw.pencil.color.a);
        // Twenty frames after release the pencil is fully transparent.
        Run("release", "frames 20");
        Assert.Equal(0, Draw.pencil.color.a);
    }

    [Fact]
    public void TheTutorialShowsTheHintUntilTheFirstLine()
    {
        Run("scene Game", "frames 1");
        Assert.True(Draw.IsTutorial);
        Assert.Equal(3, GameObject.Find("Hint(Clone)").GetComponent<LineRenderer>().positionCount);
        Near(new Vector3(-1.5f, 0.5f), Draw.pencil.transform.localPosition);
        // Over 37 frames the pencil glides from (-1.5, 0.5) to within 0.1 of the origin.
        Run("frames 37");
        Near(Vector3.zero, Draw.pencil.transform.localPosition, 0.1f);
        Run("touch -1 1.5", "frames 1", "move 0 1.5", "frames 1", "release", "frames 1");
        Assert.False(Draw.IsTutorial);
        Assert.Null(GameObject.Find("Hint(Clone)"));
    }

    [Fact]
    public void ARotatedHintTurnsItsTutorialAndItsLine()
    {
        Run("scene Game");
        // Set after loading but before the first frame; the pencil's start then becomes (0, -1).
        LevelController.Instance.metadata.data.hints[0].rotation = 90;
        Run("frames 1");
        Near(new Vector3(0, -1), Draw.pencil.transform.localPosition);
        Run("touch -1 1.25", "frames 1", "move 1 1.25", "frames 1", "release", "frames 1");
        // The stroke was horizontal at y 1.25, yet the line's first collider must sit at (0.25,
        // -0.25), turned 71.57 degrees.
        var collider = GameObject.Find("Line(Clone)").GetComponentsInChildren<BoxCollider2D>()[0].transform;
        Near(new Vector3(0.25f, -0.25f), collider.position);
        Assert.Equal(71.57f, collider.rotation.eulerAngles.z, 1);
    }

    [Fact]
    public void AHintIsPaidFromLevel10AndBecomesALine()
    {
        LevelData.Instance.currentLevel = 12;
        // With one stored hint, the stock pays: hintNum drops to 0, coins stay at 100, and the
        // cooldown and hint objects appear.
        var log = Run("scene Game", "prefs HintNum 1", "prefs CoinNum 100", "click DrawController Hint", "frames 1");
        Assert.Equal(0, CoinData.Instance.hintNum);
        Assert.Equal(100, CoinData.Instance.currentCoinNum);
        Assert.Contains("[gsa] event hint_success", log);
        Assert.NotNull(GameObject.Find("HintCD"));
        Assert.NotNull(GameObject.Find("Hint(Clone)"));

        // With no stored hint left, the hint costs all 100 coins.
        Run("scene Game", "click DrawController Hint");
        Assert.Equal(0, CoinData.Instance.currentCoinNum);
        Assert.NotNull(GameObject.Find("Hint(Clone)"));

        // With neither hints nor coins, a rewarded ad plays and the hint is still granted.
        log = Run("scene Game", "click DrawController Hint");
        Assert.Contains("[ads] reward played", log);
        Assert.Contains("[gsa] event hint_success", log);
        Assert.NotNull(GameObject.Find("Hint(Clone)"));

        log = Run("ads off", "scene Game", "click DrawController Hint");
        Assert.Contains("showToast(\"广告播放失败\")", log);
        Assert.Null(GameObject.Find("Hint(Clone)"));

        // At level index 5 the hint is free: stock and coins are unchanged.
        LevelData.Instance.currentLevel = 5;
        Run("prefs HintNum 1", "prefs CoinNum 100", "scene Game", "frames 1", "click DrawController Hint");
        Assert.Equal(1, CoinData.Instance.hintNum);
        Assert.Equal(100, CoinData.Instance.currentCoinNum);
        // A vertical stroke drawn while the hint shows ends as a three-point line at (0, 0.5)
        // rather than at the stroke's own centre (-0.75, 0.25).
        Run("touch -0.75 1", "frames 1", "move -0.75 -0.5", "frames 1", "release", "frames 1");
        var line = GameObject.Find("Line(Clone)").GetComponent<Line>();
        Assert.Equal(3, line.lineRenderer.positionCount);
        Near(new Vector3(0, 0.5f), line.transform.position);
        Assert.True(line.rb.simulated);
        Assert.Null(GameObject.Find("Hint(Clone)"));
    }
}
