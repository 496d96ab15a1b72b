/*
 * xUnit tests that play the example's scene through Game.Play and check where objects end up,
 * which components are active and what was printed. The constructor points console output at log,
 * so Debug.Log and Console writes from the scripts can be counted with Logged. xUnit builds a new
 * instance for each test, and each new Game clears the static scene, time and input before laying
 * the scene out again. Several tests move the enemy or set a script field before playing, to reach
 * the state they check.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test plays the example's scene from its own input. One class, as the engine's state is static.
public class GameTests
{
    readonly Game game = new Game();
    readonly StringWriter log = new StringWriter();

    public GameTests() => Console.SetOut(log);

    Vector3 Player => game.player.transform.position;
    GameObject[] Bullets => Scene.objects.Where(o => o.tag == "Bullet").ToArray();
    /// <summary>
    /// Counts output lines equal to the text after trimming, so a line carrying a trailing carriage
    /// return still matches.
    /// </summary>
    int Logged(string line) => log.ToString().Split('\n').Count(l => l.Trim() == line);

    [Fact]
    public void MoveWalksJumpsOnlyFromTheGroundAndLands()
    {
        game.Play("D *50");
        // Expects x = 49 × 0.02 × 3.4 ≈ 3.332 after the 50 frames, with the camera's x kept on the
        // player's.
        Assert.Equal(49 * 0.02f * 3.4f, Player.x, 3);
        Assert.Equal(Player.x, game.cam.transform.position.x);
        game.Play("A *10");
        Assert.Equal(41 * 0.02f * 3.4f, Player.x, 3);

        game.Play("W");
        game.Play("*10");
        var body = game.player.GetComponent<Rigidbody2D>();
        float vy = body.velocity.y;
        // This W is a fresh key-down, since the line before held nothing, yet in mid-air it must
        // not lift the player: vertical speed keeps dropping while the player is still above y =
        // 1.5.
        game.Play("W");
        Assert.True(body.velocity.y < vy && Player.y > 1.5f);
        game.Play("*60");
        // Sixty more frames bring the capsule back to rest on the ground, with its centre at y =
        // 1.
        Assert.Equal(1f, Player.y, 3);
    }

    [Fact]
    public void ManimPlaysMoveWhileWalking()
    {
        var anim = game.player.GetComponent<Animation>();
        game.Play("D *3");
        Assert.True(anim.isPlaying);
        // An empty line plays one frame with no key held.
        game.Play("");
        Assert.False(anim.isPlaying);
        game.Play("A");
        Assert.True(anim.isPlaying);
    }

    [Fact]
    public void CursorAndPtmFollowTheMouse()
    {
        game.Play("500,400");
        Assert.Equal(new Vector2(500, 400), game.player.GetComponent<cursor>().pos);
        // With the camera at (0, 1), pixel (500, 400) maps to world (2, 3), which is 2 right and 2
        // up from the gun at the player's (0, 1), hence 45 degrees.
        Assert.Equal(45f, game.gun.transform.rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void GunFiresEachFrameAndQStopsTime()
    {
        // Pixel (700, 300) is world (6, 1), level with the player; two frames with Space held give
        // two bullets.
        game.Play("700,300 Space *2");
        var bullets = Bullets;
        Assert.Equal(2, bullets.Length);
        Assert.Equal(new Vector2(5, 0), bullets[0].GetComponent<Rigidbody2D>().velocity);

        game.Play("Q");
        Assert.Equal(0, Time.timeScale);
        var at = bullets[0].transform.position.x;
        // Holding Q across lines gives no new key-down. At timeScale 0 the scene skips FixedUpdate
        // and physics, so the bullet stays put.
        game.Play("Q *10");
        Assert.Equal(at, bullets[0].transform.position.x);
        game.Play("");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ShootFiresOncePerFireRateAndRemovesItsProjectileAfterDelay()
    {
        var shoot = game.player.GetComponent<shoot>();
        shoot.delay = 1;
        game.Play("*80");
        // Each frame is its own line, and shoot's latest projectile is read after each one;
        // Distinct counts how many it made. Pixel (400, 600) is world (0, 7), straight above the
        // player, hence velocity (0, 8) at speed 8.
        var fired = Enumerable.Range(0, 30).Select(i => game.Play("400,600 Space")).Select(s => shoot.projectile).Distinct().ToList();
        Assert.Equal(2, fired.Count);
        Assert.True(game.player.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(new Vector2(0, 8), fired[1].GetComponent<Rigidbody2D>().velocity);

        game.Play("*40");
        Assert.False(game.player.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(shoot.projectile);
        game.Play("*10");
        Assert.False(shoot.projectile);
    }

    [Fact]
    public void Shoot2LogsEachShot()
    {
        game.Play("*80");
        game.Play("400,600 Space *30");
        Assert.Equal(2, Logged("shot"));
        Assert.Equal(new Vector2(0, 8), game.gun.GetComponent<shoot2>().projectile.GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void DestroyRemovesEveryBulletAfterOneAndAHalfSeconds()
    {
        game.Play("400,600 Space");
        var bullet = Bullets.Single();
        // The bullet's first frame plus 74 makes 75 frames, or 1.5 s of game time; three more
        // frames take it past its end.
        game.Play("*74");
        Assert.True(bullet);
        game.Play("*3");
        Assert.False(bullet);
    }

    [Fact]
    public void EnemyClosesOnThePlayerAndStopsWithinMinDist()
    {
        game.Play("*100");
        var at = game.enemy.transform.position;
        Assert.InRange(Vector3.Distance(at, Player), 4.9f, 5f);
        game.Play("*10");
        Assert.Equal(at.x, game.enemy.transform.position.x);
    }

    [Fact]
    public void EnemyLosesOneHpPerBulletAtMostOncePerInvfAndIsDestroyed()
    {
        var hp = game.enemy.GetComponent<enemyHP>();
        game.enemy.transform.position = new Vector3(3, 1, 0);
        // At x = 3, the enemy is a few frames away from bullets fired to the right.
        game.Play("700,300 Space *3");
        game.Play("*30");
        Assert.Equal(2, hp.eHP);
        game.Play("Space");
        game.Play("*30");
        Assert.Equal(1, hp.eHP);
        game.Play("Space");
        game.Play("*30");
        Assert.False(game.enemy);
        Assert.Equal(1, Logged("enemy destroyed"));
    }

    [Fact]
    public void Boss1ThrowsAKnifeFromTheHandAtThePlayer()
    {
        game.Play("D *30");
        game.Play("E");
        Assert.Contains("A1", log.ToString());
        game.Play("*10");
        var knife = game.boss.projectile.transform.position;
        Assert.Equal(1.4f, knife.magnitude, 3);
        Assert.Equal(Player.normalized.x, knife.normalized.x, 3);
        game.Play("*60");
        Assert.True(Vector3.Distance(game.boss.projectile.transform.position, Player) < 0.15f);
    }

    [Fact]
    public void TeleportMovesOnlyThePlayerThatWalksIntoIt()
    {
        // Pixel (0, 300) is world (-8, 1), so the bullet flies left through the teleport box at x
        // = -5; the test expects a log but no move of the player.
        game.Play("0,300 Space");
        game.Play("*60");
        Assert.Contains("collision", log.ToString());
        Assert.Equal(0, Player.x);

        // Walking left reaches the box and should carry the player to about x = -20.
        game.Play("A *70");
        Assert.InRange(Player.x, -21, -20);
    }

    [Fact]
    public void ShootDestroysItsProjectileWhenTheShooterTouchesTheEnemy()
    {
        game.enemy.transform.position = new Vector3(3, 1, 0);
        game.Play("*76");
        game.Play("400,600 Space");
        var projectile = game.player.GetComponent<shoot>().projectile;
        game.Play("D *40");
        Assert.Equal(1, Logged("destroy"));
        Assert.False(projectile);
    }

    [Fact]
    public void BulletbreakBreaksBulletsOnTheEnemyAndTheGround()
    {
        game.enemy.transform.position = new Vector3(3, 1, 0);
        game.Play("700,300 Space");
        game.Play("*20");
        Assert.Empty(Bullets);
        Assert.Equal(2, game.enemy.GetComponent<enemyHP>().eHP);
        // Pixel (400, 0) is world (0, -5), so this bullet goes down into the ground.
        game.Play("400,0 Space");
        game.Play("*20");
        Assert.Empty(Bullets);
    }
}
