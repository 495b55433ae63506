// The start: does the engine's part for src/Game.cs. It builds the objects that the scene would
// hold, calls Game's Start, then runs one frame per line of standard input (the words on the line
// are the keys held in that frame), calling Update and printing the board as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Play {
    /// <summary>
    /// These flags find only non-public instance members, which is how Game's Start and Update
    /// methods and its private fields such as board, moneda and score are reached.
    /// </summary>
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    public static Game BuildScene() {
        // The scene, Input and the quit flag are static, so they are reset first; SetKeys with no
        // keys leaves nothing held, so each key named in the first frame counts as down.
        UnityEngine.Object.scene.Clear();
        Input.SetKeys();
        Application.quitRequested = false;
        new GameObject().AddComponent<Camera>();
        var cellPrefab = new GameObject();
        cellPrefab.AddComponent<SpriteRenderer>();
        var holder = new GameObject();
        holder.AddComponent<AudioSource>();
        var game = holder.AddComponent<Game>();
        // These are set before Start is called, so Start builds a 6 by 4 board and each coin
        // scores 10.
        game.width = 6;
        game.height = 4;
        game.itemScore = 10;
        game.cellPrefab = cellPrefab;
        game.monedaPrefab = new GameObject();
        game.player = new GameObject();
        game.scoreText = new GameObject().AddComponent<Text>();
        Call(game, "Start");
        return game;
    }

    public static void Frame(Game game, params KeyCode[] keys) {
        Input.SetKeys(keys);
        Call(game, "Update");
    }

    public static T Get<T>(Game game, string field) => (T)typeof(Game).GetField(field, Private).GetValue(game);

    static void Call(Game game, string method) => typeof(Game).GetMethod(method, Private).Invoke(game, null);

    /// <summary>
    /// Rows print from the top, j = height - 1, so higher y appears higher; P wins over $ on a
    /// shared cell, and other cells print their red shade times four, so 0.75 prints 3.
    /// </summary>
    public static string Draw(Game game) {
        var board = Get<GameObject[,]>(game, "board");
        Vector3 player = game.player.transform.position, coin = Get<GameObject>(game, "moneda").transform.position;
        var text = new System.Text.StringBuilder();
        for (int j = game.height - 1; j >= 0; --j) {
            for (int i = 0; i < game.width; ++i) {
                if (i == (int)player.x && j == (int)player.y) text.Append('P');
                else if (i == (int)coin.x && j == (int)coin.y) text.Append('$');
                else text.Append((int)Math.Round(board[i, j].GetComponent<SpriteRenderer>().color.r * 4));
            }
            text.AppendLine();
        }
        return text.Append(game.scoreText.text).ToString();
    }

    public static void Run(TextReader input) {
        var game = BuildScene();
        Console.WriteLine(Draw(game));
        string line;
        // Quit is checked before the next read, so the frame that asked to quit is still printed
        // and later lines are never read.
        while (!Application.quitRequested && (line = input.ReadLine()) != null) {
            var keys = new List<KeyCode>();
            foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                if (Enum.TryParse(word, out KeyCode key) && key.ToString() == word) keys.Add(key);
            Frame(game, keys.ToArray());
            Console.WriteLine(Draw(game));
        }
    }

    static void Main() => Run(Console.In);
}
