/*
 * Plays one level from standard input: each line names keys to hold, tagged objects for player one
 * to touch, a press of the menu button or a frame count such as "*10", then runs that many engine
 * frames and prints one status line. A line's keys and contacts hold for all of its frames and are
 * replaced by the next line, so an empty line releases everything for one frame. Frames stop as
 * soon as the active scene is no longer build index 1, but the status line is still printed, and
 * later lines run no frames.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

/// <summary>
/// Does the engine's part for one level: builds the level's objects as its scene would, runs the frames that
/// standard input asks for and prints what the scripts did.
/// </summary>
public static class Program
{
    // Build order: the level's next slot is game over, the one after it victory.
    static readonly string[] scenes = { "main menu", "level", "game over", "victory" };

    public static void Main()
    {
        // Makes the floats print with a dot, which keeps positions such as "0.9,0" apart from the
        // comma between x and y.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        SceneManager.LoadScene(1);
        var map = new Tilemap();
        var player1 = new GridMovement
        {
            gameObject = new GameObject(),
            animator = new Animator(),
            objectiveMap = map,
            interestTile = new Tile { name = "interest" },
            banner = new[] { new Tile { name = "banner1" }, new Tile { name = "banner2" }, new Tile { name = "banner3" } },
        };
        // The body shares the player's GameObject, so its position is that object's transform
        // position.
        player1.rb = new Rigidbody2D { gameObject = player1.gameObject };
        var player2 = new Player2Movement { gameObject = new GameObject(), animator = new Animator() };
        player2.rb = new Rigidbody2D { gameObject = player2.gameObject };
        // There is one object per tag for the whole run, so naming the same tag on consecutive
        // lines counts as one unbroken contact rather than a new one.
        var others = new[] { "Enemy", "Poster", "Escape" }.ToDictionary(tag => tag, tag => new GameObject { tag = tag });
        var menuButton = new ResetMenu();
        MonoBehaviour[] scripts = { player1, player2 };
        var engine = new Engine();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var keys = new HashSet<KeyCode>();
            var touching = new HashSet<GameObject>();
            int frames = 1;
            foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                // Key names are tried first, so "W" is always a key. RemoveEmptyEntries guarantees
                // word[0] exists, and "*x" with no number falls through to unknown.
                if (Enum.IsDefined(typeof(KeyCode), word)) keys.Add(Enum.Parse<KeyCode>(word));
                else if (others.TryGetValue(word, out var other)) touching.Add(other);
                else if (word == "Menu") menuButton.ReturnToMainMenu();
                else if (word[0] == '*' && int.TryParse(word[1..], out int count)) frames = count;
                else Console.WriteLine($"unknown word: {word}");
            }
            // Only player one is given contacts; player two keeps its own empty set.
            player1.gameObject.touching = touching;
            // The engine unloads the level's scripts once another scene is active.
            for (int i = 0; i < frames && SceneManager.GetActiveScene().buildIndex == 1; i++)
            {
                engine.Frame(scripts, keys);
            }
            int scene = SceneManager.GetActiveScene().buildIndex;
            // Tiles are sorted by row, then column, so banner1@4,2 prints before interest@4,3.
            var tiles = map.tiles.OrderBy(t => t.Key.y).ThenBy(t => t.Key.x).Select(t => $"{t.Value.name}@{t.Key.x},{t.Key.y}");
            Console.WriteLine($"scene {scene} {scenes[scene]} | p1 {Show(player1.rb, player1.animator)}"
                + $" | p2 {Show(player2.rb, player2.animator)} | tiles {string.Join(" ", tiles)}");
        }
    }

    /// <summary>
    /// "0.##" drops trailing zeros, so 1.0 prints as "1". Parameters print in the order the
    /// dictionary holds them, which matches the order they were first set as long as none is
    /// removed.
    /// </summary>
    static string Show(Rigidbody2D body, Animator animator) =>
        $"{body.position.x:0.##},{body.position.y:0.##} "
        + string.Join(" ", animator.parameters.Select(p => $"{p.Key}={p.Value}"));
}
