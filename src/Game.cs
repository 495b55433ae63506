/*
 * Runs a grid game in which a player steps between greyscale cells and collects a coin for points.
 * Start sizes the camera to the grid, builds a width-by-height board of randomly shaded cells and
 * places the first coin. Each frame, Update reads arrow keys to move the player or, with Left
 * Control held, to swap two cells ahead of the player. It then awards a coin the player stands on
 * and refreshes the score text. The board array, the coin object and playerPos are shared state
 * read by the helper methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game : MonoBehaviour {
    public int width, height, itemScore;
    public GameObject cellPrefab, monedaPrefab, player;
    public Text scoreText;
    Camera camera;
    GameObject moneda;
    GameObject[,] board;
    /// <summary>
    /// Shades for the cells; adjacent values differ by 0.25, which the 0.3 limit in validMove
    /// relies on.
    /// </summary>
    float[] colorValues = {0.0f, 0.25f, 0.5f, 0.75f, 1.0f};
    Vector3 playerPos;
    int score;

    // Start is called before the first frame update
    void Start() {
        camera = FindObjectOfType<Camera>();
        // An orthographic size of half the height shows exactly height units vertically, and the
        // camera is centred on the grid.
        camera.orthographicSize = height/2f;
        camera.transform.position = new Vector3(width/2f, height/2f, -10f);
        
        board = new GameObject[width, height];
        // The 0.5 offset puts the coin at a cell's centre; z 4 places it between the camera at -10
        // and the cells at z 5.
        moneda = Instantiate(monedaPrefab, new Vector3(Random.Range(0, width) + 0.5f, Random.Range(0, height) + 0.5f, 4), Quaternion.identity);

        for (int i = 0; i < width; ++i) {
            for (int j = 0; j < height; ++j) {
                board[i, j] = Instantiate(cellPrefab, new Vector3(i, j, 5), Quaternion.identity);
                // Set random color for the cell
                float c = colorValues[Random.Range(0, colorValues.Length)];
                Color cellColor = new Color(c, c, c, 1.0f);
                board[i, j].GetComponent<SpriteRenderer>().color = cellColor;
            }
        }
        scoreText.text = "Score: 0";
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) { // EXIT PROGRAM
            Application.Quit();
        }

        // playerPos must be set here, before validMove and validSwap read it.
        playerPos = player.transform.position;
        Vector3 newPos = playerPos;
        
        if (Input.GetKey(KeyCode.R)) {  // RESET GAME
            resetGame();
            return;
        }

        if (Input.GetKey(KeyCode.LeftControl)) {
            if (Input.GetKeyDown(KeyCode.UpArrow)) {  // SWAP TOP
                newPos += new Vector3(0f, 1f, 0f);
                if (validSwap(newPos)) swapCells(newPos);
            } else if (Input.GetKeyDown(KeyCode.DownArrow)) {  // SWAP BOT
                newPos += new Vector3(0f, -1f, 0f);
                if (validSwap(newPos)) swapCells(newPos);
            } else if (Input.GetKeyDown(KeyCode.RightArrow)) {  // SWAP RIGHT
                newPos += new Vector3(1f, 0f, 0f);
                if (validSwap(newPos)) swapCells(newPos);
            } else if (Input.GetKeyDown(KeyCode.LeftArrow)) {  // SWAP LEFT
                newPos += new Vector3(-1f, 0f, 0f);
                if (validSwap(newPos)) swapCells(newPos);
            }
        } else {
            if (Input.GetKeyDown(KeyCode.UpArrow)) {  // MOVE TO TOP
                newPos += new Vector3(0f, 1f, 0f);
                if (validMove(newPos)) player.transform.position = newPos;
            } else if (Input.GetKeyDown(KeyCode.DownArrow)) {  // MOVE TO BOT
                newPos += new Vector3(0f, -1f, 0f);
                if (validMove(newPos)) player.transform.position = newPos;
            } else if (Input.GetKeyDown(KeyCode.RightArrow)) {  // MOVE TO RIGHT
                newPos += new Vector3(1f, 0f, 0f);
                if (validMove(newPos)) player.transform.position = newPos;
            } else if (Input.GetKeyDown(KeyCode.LeftArrow)) {  // MOVE TO LEFT
                newPos += new Vector3(-1f, 0f, 0f);
                if (validMove(newPos)) player.transform.position = newPos;
            }
        }

        Vector3 monedaPos = moneda.transform.position;
        // Truncating both positions compares grid cells, so a coin at 3.5 matches a player
        // anywhere in 3.x. playerPos holds the position from before this frame's move, so a pickup
        // after a move registers on the next frame.
        if ((int)monedaPos.x == (int)playerPos.x) {
            if ((int)monedaPos.y == (int)playerPos.y) {
                agafarMoneda();
            }
        }

        scoreText.text = "Score: " + score;
    }

    bool validMove(Vector3 nextCell) {
        // If new position is out of limits, return false
        if (nextCell.x < 0 || nextCell.x >= width || nextCell.y < 0 || nextCell.y >= height) return false;
        Color currentColor = board[(int)playerPos.x, (int)playerPos.y].GetComponent<SpriteRenderer>().color;
        Color nextColor = board[(int)nextCell.x, (int)nextCell.y].GetComponent<SpriteRenderer>().color;
        Debug.Log("Acual: " + currentColor.r + " Next: " + nextColor.r);
        // Only equal or neighbouring shades pass: 0.25 to 0.5 differs by 0.25 and is allowed,
        // while 0 to 0.5 differs by 0.5 and is refused.
        if (Mathf.Abs(currentColor.r - nextColor.r) <= 0.3f) {
            return true;
        }
        return false;
    }

    bool validSwap(Vector3 first) {
        Vector3 dif = first - playerPos;
        // Gives the cell two steps from the player: player (2,2) and first (2,3) give (2,4). Only
        // that far cell is bounds-checked.
        dif = first + dif;

        if (dif.x < 0 || dif.x >= width || dif.y < 0 || dif.y >= height) {
            Debug.Log("INVALID SWAP");
            return false;
        }
        return true;
    }

    void swapCells(Vector3 first) {
        Vector3 dif = first - playerPos;
        dif = first + dif;

        // The positions are read before the array entries change, so each object can be moved into
        // the other's slot.
        Vector3 firstPos = board[(int)first.x, (int)first.y].transform.position;
        Vector3 secondPos = board[(int)dif.x, (int)dif.y].transform.position;

        GameObject aux = board[(int)first.x, (int)first.y];
        board[(int)first.x, (int)first.y] = board[(int)dif.x, (int)dif.y];
        board[(int)first.x, (int)first.y].transform.position = firstPos;
        
        board[(int)dif.x, (int)dif.y] = aux;
        board[(int)dif.x, (int)dif.y].transform.position = secondPos;
    }

    void resetGame() {
        Destroy(moneda);
        // A reset destroys the coin and every cell, then calls Start to rebuild the board and a
        // new coin.
        foreach (GameObject cell in board) Destroy(cell);
        Start();
    }

    void agafarMoneda() {
        GetComponent<AudioSource>().Play();
        score += itemScore;
        Destroy(moneda);
        // The old coin is removed before a replacement is spawned at a random cell, so one coin is
        // tracked at a time.
        spawnMoneda();
    }

    void spawnMoneda() {
        Vector3 spawnPos = new Vector3(Random.Range(0, width) + 0.5f, Random.Range(0, height) + 0.5f, 4);
        moneda = Instantiate(monedaPrefab, spawnPos, Quaternion.identity);
    }
}
