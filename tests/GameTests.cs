/*
 * Checks Game through Play: each test builds a fresh scene, drives frames by naming the held keys,
 * and reads Game's private board, coin and score by reflection. Cases are set up by writing cell
 * shades or the player's position directly, then a frame runs and positions, object identities and
 * the score text are compared.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// One class: the stand-in's scene and Input are static, as Unity's are.
public class GameTests {
    /// <summary>
    /// xUnit makes a new instance per test, so each test starts from its own BuildScene call.
    /// </summary>
    readonly Game game = Play.BuildScene();
    GameObject[,] Board => Play.Get<GameObject[,]>(game, "board");
    GameObject Coin => Play.Get<GameObject>(game, "moneda");

    void Shade(int i, int j, float c) => Board[i, j].GetComponent<SpriteRenderer>().color = new Color(c, c, c, 1);

    [Fact]
    public void StartFitsCameraFillsBoardAndShowsScoreZero() {
        Assert.Equal(new[] { 6, 4 }, new[] { Board.GetLength(0), Board.GetLength(1) });
        for (int i = 0; i < 6; ++i)
            for (int j = 0; j < 4; ++j) {
                var cell = Board[i, j];
                Assert.Equal((i, j), ((int)cell.transform.position.x, (int)cell.transform.position.y));
                Assert.Contains(cell.GetComponent<SpriteRenderer>().color.r, new[] { 0f, 0.25f, 0.5f, 0.75f, 1f });
            }
        var camera = UnityEngine.Object.FindObjectOfType<Camera>();
        // A 6 by 4 board gives half the height, 2, and a centre of (3, 2).
        Assert.Equal(2f, camera.orthographicSize);
        Assert.Equal((3f, 2f), (camera.transform.position.x, camera.transform.position.y));
        Assert.Equal("Score: 0", game.scoreText.text);
    }

    [Fact]
    public void MoveGoesOneShadeStepOnlyAndStaysOnBoard() {
        // From (0, 0), Up goes from 0.5 to 0.75, one step of 0.25, and is taken; Left from (0, 1)
        // would leave the board, and Right to (1, 1) would drop two steps, so the player stays.
        Shade(0, 0, 0.5f); Shade(0, 1, 0.75f); Shade(1, 1, 0.25f);
        Play.Frame(game, KeyCode.UpArrow);
        Assert.Equal(new Vector3(0, 1, 0), game.player.transform.position);
        Play.Frame(game, KeyCode.LeftArrow);
        Play.Frame(game, KeyCode.RightArrow);
        Assert.Equal(new Vector3(0, 1, 0), game.player.transform.position);
    }

    [Fact]
    public void CtrlUpSwapsTheTwoCellsAheadUnlessTheFarOneIsOffTheBoard() {
        GameObject near = Board[0, 1], far = Board[0, 2];
        Play.Frame(game, KeyCode.LeftControl, KeyCode.UpArrow);
        Assert.Same(far, Board[0, 1]);
        Assert.Same(near, Board[0, 2]);
        Assert.Equal(new Vector3(0, 1, 5), far.transform.position);
        Assert.Equal(new Vector3(0, 2, 5), near.transform.position);
        Assert.Equal(new Vector3(0, 0, 0), game.player.transform.position);
        game.player.transform.position = new Vector3(0, 2, 0);
        var before = (GameObject[,])Board.Clone();
        Play.Frame(game);
        // From (0, 2) the far cell would be row 4, past the top row 3.
        Play.Frame(game, KeyCode.LeftControl, KeyCode.UpArrow);
        Assert.Equal(before, Board);
    }

    void CollectCoin() {
        var coin = Coin;
        // One empty frame lets Update see the player on the coin.
        game.player.transform.position = new Vector3((int)coin.transform.position.x, (int)coin.transform.position.y, 0);
        Play.Frame(game);
        Assert.NotSame(coin, Coin);
        Assert.DoesNotContain(coin, UnityEngine.Object.scene);
    }

    [Fact]
    public void StandingOnTheCoinScoresAndPlacesANewCoin() {
        CollectCoin();
        Assert.Equal("Score: 10", game.scoreText.text);
    }

    [Fact]
    public void ResetMakesNewBoardAndCoinAndKeepsScore() {
        CollectCoin();
        GameObject[,] board = Board;
        var coin = Coin;
        Play.Frame(game, KeyCode.R);
        Assert.NotSame(coin, Coin);
        foreach (var cell in Board) Assert.DoesNotContain(cell, board.Cast<GameObject>());
        foreach (var cell in board) Assert.DoesNotContain(cell, UnityEngine.Object.scene);
        Assert.Equal(10, Play.Get<int>(game, "score"));
    }

    [Fact]
    public void EscapeQuitsAfterItsFrame() {
        var output = new StringWriter();
        Console.SetOut(output);
        // Unknown is dropped and Escape quits in the first frame, so the second line is never
        // read: the start board and one frame print, giving two Score lines.
        Play.Run(new StringReader("Unknown Escape\nUpArrow\n"));
        Assert.True(Application.quitRequested);
        Assert.Equal(2, Regex.Matches(output.ToString(), "Score:").Count);
    }
}
