/*
 * Plays the game from the console. Main loads scene 0: Scene builds the objects and sets their
 * script fields before Engine.Load sends Awake. Main then turns each input line into the held
 * keys, plays one frame and prints the player, the boss, both bar widths and the active panels.
 * The loop ends at the end of input, or after the frame that calls Application.Quit; that frame's
 * line still prints.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start, doing the editor's and player's part: builds scene 0, then plays a frame for each line of
/// input, holding the keys it names, and prints what it shows.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Engine.Load(0);
        for (string line; !Application.quitting && (line = Console.ReadLine()) != null;)
        {
            var words = line.Split(' ');
            // Words are matched to KeyCode names ignoring case, so "escape" holds Escape and
            // unknown words are dropped. Each line replaces the held set, so a key counts as
            // pressed only if the line before lacked it.
            Input.Hold(Enum.GetValues<KeyCode>().Where(k => words.Contains(k.ToString(), StringComparer.OrdinalIgnoreCase)));
            Engine.Frame();
            // The UI is looked up again every frame because a restart clears the objects and
            // builds new ones.
            var ui = GameObject.Find("UI").GetComponent<UI>();
            Player p = ui.player;
            Console.WriteLine($"player {At(p)} hp {p.currentHP} sword {p.swordLength:0.##} spin {p.rotateSpeed:0.#} speed {p.moveSpeed:0.##} " +
                $"| boss {At(ui.boss)} hp {ui.boss.currentHP} | bars {ui.bossBar.sizeDelta.x:0.#} {ui.playerBar.sizeDelta.x:0.#} " +
                $"| shown: {string.Join(" ", Panels.Where(name => GameObject.Find(name) != null))}");
        }
    }

    /// <summary>
    /// The order matters: Scene hands out shown[0..3] as panel, win, lose and help.
    /// </summary>
    static string[] Panels = { "Panel", "Win", "Lose", "Help" };

    static string At(Component c) => $"({c.transform.position.x:0.##}, {c.transform.position.y:0.##})";

    /// <summary>Scene 0: 4 x 4 tiles over -20..20 inside four Edges, the player, the boss and the UI.</summary>
    public static void Scene(int index)
    {
        new GameObject("Main Camera");
        for (int i = 0; i < 16; i++)
        {
            // Tile i sits in column i % 4 and row i / 4, with centres from -15 to 15 in steps of
            // 10, so Tile 10 is at (5, 5), under the player.
            var tile = Box("Tile " + i, "GroundTile", i % 4 * 10 - 15, i / 4 * 10 - 15, 10, 10, true);
            tile.AddComponent<SpriteRenderer>();
            tile.AddComponent<GroundTile>().changeColorTime = 3;
        }
        foreach (var (x, y) in new[] { (-21, 0), (21, 0), (0, -21), (0, 21) })
            Box("Edge", "Edge", x, y, x == 0 ? 44 : 2, y == 0 ? 44 : 2, false);

        var player = Fighter("Player", 5, 5);
        player.AddComponent<SpriteRenderer>();
        var boss = Fighter("Boss", -15, -15);

        var ui = new GameObject("UI");
        foreach (var bar in new[] { "Boss Bar", "Player Bar" })
            Child("Fill", Child(bar, ui)).AddComponent<RectTransform>();
        var shown = Panels.Select(name => Child(name, ui)).ToArray();
        // GameObject.Find cannot see inactive panels, so the printed list stays empty until a
        // script shows one.
        foreach (var o in shown)
            o.SetActive(false);
        ui.AddComponent<UI>();

        var p = player.AddComponent<Player>();
        (p.maxHP, p.panel, p.lose, p.help) = (10, shown[0], shown[2], shown[3]);
        var b = boss.AddComponent<Boss>();
        (b.maxHP, b.moveSpeed, b.rotateSpeed, b.changeDirTime, b.panel, b.win, b.help) = (10, 3, 90, 2, shown[0], shown[1], shown[3]);
    }

    static GameObject Child(string name, GameObject parent)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent.transform);
        return o;
    }

    /// <summary>A solid 1 x 1 body that moves, holding as its first child a 3 x 3 trigger, its sword.</summary>
    static GameObject Fighter(string name, float x, float y)
    {
        var o = Box(name, name, x, y, 1, 1, false);
        o.AddComponent<Rigidbody2D>();
        Box(name + "Sword", name + "Sword", x, y, 3, 3, true).transform.SetParent(o.transform);
        return o;
    }

    static GameObject Box(string name, string tag, float x, float y, float width, float height, bool trigger)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y, 0);
        var collider = o.AddComponent<Collider2D>();
        (collider.size, collider.isTrigger) = (new Vector2(width, height), trigger);
        return o;
    }
}
