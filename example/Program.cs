// The start: does Unity's part, laying out the scene in code and playing a frame per input line (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Every line read from standard input plays one or more frames and prints one line of state; the
// loop ends when input runs out.
var game = new Game();
for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(game.Play(line));

public class Game
{
    public Camera cam;
    public GameObject player, gun, enemy;
    public boss1 boss;

    /// <summary>
    /// Makes an object at (x, y) with a collider of type T sized width by height. With prefab set,
    /// the object stays out of Scene.objects, so it never steps and serves only as a source for
    /// Instantiate.
    /// </summary>
    static GameObject Body<T>(float x, float y, float width, float height, bool prefab = false) where T : Collider2D, new()
    {
        var go = new GameObject(prefab);
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<T>().size = new Vector2(width, height);
        return go;
    }

    public Game()
    {
        // Engine state is static, so it is cleared first. Otherwise a second Game, such as each
        // test makes, would inherit the previous one's objects, time and input.
        Scene.Clear();
        cam = new GameObject().AddComponent<Camera>();
        // At 50 pixels a unit around the centre (400, 300), this puts screen pixel (400, 300) at
        // world (0, 1) and pixel (700, 300) at world (6, 1).
        cam.transform.position = new Vector3(0, 1, -10);
        // The ground is 200 wide and 1 tall, with its top at y = 0. It has no Rigidbody2D, so
        // falling bodies come to rest on it.
        Body<Collider2D>(0, -0.5f, 200, 1);

        var bullet = Body<Collider2D>(0, 0, 0.2f, 0.2f, true);
        bullet.tag = "Bullet";
        bullet.layer = 9;
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        // Instantiate repoints fields that refer to the original object, so in each bullet copy
        // this field refers to that copy and not to the prefab.
        bullet.AddComponent<destroy>().bullet = bullet;
        bullet.AddComponent<bulletbreak>();
        // Bullets are on layer 9 and skip contacts with each other and with layer 8.
        Physics2D.IgnoreLayerCollision(9, 9);
        Physics2D.IgnoreLayerCollision(9, 8);

        // A capsule 2 tall and centred at y = 1 has its bottom on the ground's top.
        player = Body<CapsuleCollider2D>(0, 1, 1, 2);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<move>().mainCamera = cam;
        player.AddComponent<manim>().anim = player.AddComponent<Animation>();
        player.AddComponent<cursor>();
        var shoot = player.AddComponent<shoot>();
        shoot.ParticleSystem = player.AddComponent<ParticleSystem>();
        shoot.bullet = bullet;
        shoot.speed = 8;

        gun = new GameObject();
        // As a child, the gun's world position is the player's plus its own local offset, so it
        // moves with the player.
        gun.transform.parent = player.transform;
        gun.AddComponent<ptm>();
        var g = gun.AddComponent<gun>();
        g.bullet = bullet;
        g.offset = 1;
        var shoot2 = gun.AddComponent<shoot2>();
        shoot2.bullet = bullet;
        shoot2.speed = 8;

        // The enemy has no Rigidbody2D, so physics never moves it, and its contacts are reported
        // only against objects that have one.
        enemy = Body<Collider2D>(10, 1, 1, 2);
        enemy.tag = "enemy";
        enemy.AddComponent<enemyAI>().Player = player.transform;
        var hp = enemy.AddComponent<enemyHP>();
        hp.enemy = enemy;
        hp.invf = 0.1f;

        boss = new GameObject().AddComponent<boss1>();
        // A prefab body for the knife. Instantiate of a component returns the copy's matching
        // component.
        boss.knife0 = new GameObject(true).AddComponent<Rigidbody2D>();
        boss.knife0.gravityScale = 0;
        boss.joe = new GameObject().transform;
        boss.target = player.transform;

        // A 1 by 1 box standing on the ground at x = -5, left of the player.
        var teleport = Body<Collider2D>(-5, 0.5f, 1, 1).AddComponent<Teleport>();
        teleport.player = player.transform;
        teleport.thePositionToMoveTo = new Vector2(-20, 1);
    }

    /// <summary>
    /// Each word sets something: "*N" sets the frame count, "x,y" sets the mouse in pixels, and any
    /// other word names a key to hold. A word that parses as none of these throws. For example, "D
    /// *50" holds D for 50 frames. The same key set is held in every frame, so a key reads as
    /// pressed down only in the first frame. The mouse position carries over to later lines.
    /// </summary>
    public string Play(string line)
    {
        var keys = new HashSet<KeyCode>();
        int frames = 1;
        foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            if (word[0] == '*') frames = int.Parse(word[1..]);
            else if (word.Split(',') is [var x, var y]) Input.mousePosition = new Vector3(float.Parse(x), float.Parse(y), 0);
            else keys.Add(Enum.Parse<KeyCode>(word, true));
        for (int i = 0; i < frames; i++) Scene.Step(keys);
        return State();
    }

    static string At(Vector3 p) => $"({p.x:0.00},{p.y:0.00})";

    /// <summary>
    /// The enemy reads "destroyed" once its object is gone, and the knife reads "-" while none
    /// exists or after it is destroyed.
    /// </summary>
    string State() => $"t {Time.time:0.00} player {At(player.transform.position)} camera {At(cam.transform.position)}"
        + $" anim {player.GetComponent<Animation>().isPlaying} cursor {At(player.GetComponent<cursor>().pos)}"
        + $" aim {gun.transform.rotation.eulerAngles.z:0} bullets {Scene.objects.Count(o => o.tag == "Bullet")}"
        + $" particles {player.GetComponent<ParticleSystem>().isPlaying} enemy "
        + (enemy ? $"{At(enemy.transform.position)} hp {enemy.GetComponent<enemyHP>().eHP}" : "destroyed")
        + $" knife {(boss.projectile ? At(boss.projectile.transform.position) : "-")} timeScale {Time.timeScale}";
}
