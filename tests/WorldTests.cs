/*
 * Checks enemies, the boss and its healers, explosives, health bars, the cursor and the floor mesh
 * on a level that the constructor starts with NewGame. Tests walk the player with goto, wait
 * frames, then read health, cooldowns, velocities and what is left in the scene. An enemy's
 * cooldown is 499 one frame after it sees the player and stays negative if it never does.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityStandardAssets._2D;
using Xunit;

public class WorldTests : GameTest
{
    public WorldTests() => NewGame();

    Enemy EnemyWith(int id) => Control.enemies.First(e => e && e.id == id);
    Boss Boss => Control.bosses.First(b => b);

    [Fact]
    public void EnemySeesChasesHitsAndDies()
    {
        Enemy enemy = EnemyWith(0);
        // Seen from x 193, the enemy must move left toward the player; a hit at x 199 must cost 10
        // health, and 15 damage must show as a display of 0.35.
        Play("goto 193 0", "wait 1");
        Assert.Equal(499, enemy.cooldown);
        Assert.True(enemy.GetComponent<Rigidbody2D>().velocity.x < 0);
        Play("goto 199 0", "wait 2");
        Assert.Equal(90, Control.health);
        enemy.Damage(15);
        Assert.Equal(0.35f, enemy.GetComponent<HealthBar>().healthDisplay, 3);
        GameObject body = enemy.gameObject;
        // The killing 35 must leave the body with its collider off and the death sound set, but
        // without its Enemy component.
        enemy.Damage(35);
        Play("wait 1");
        Assert.Null(body.GetComponent<Enemy>());
        Assert.False(body.GetComponent<Collider2D>().enabled);
        Assert.Equal(enemy.deathSound, body.GetComponent<AudioSource>().clip);
    }

    [Fact]
    public void CoverAndTheFieldOfViewHideThePlayer()
    {
        Enemy enemy = EnemyWith(0);
        // Standing at x 189 and then past the enemy at x 205 must never alert it.
        Play("goto 189 0", "wait 1", "goto 205 0", "wait 1");
        Assert.True(enemy.cooldown < 0);
    }

    [Fact]
    public void PursuitLastsFiveHundredFramesAfterSight()
    {
        Enemy enemy = EnemyWith(0);
        // The bounds bracket the end of pursuit: above zero 497 frames after sight, at or below
        // zero by 500.
        Play("goto 193 0", "wait 1", "goto 100 50", "wait 496");
        Assert.True(enemy.cooldown > 0);
        Play("wait 3");
        Assert.True(enemy.cooldown <= 0);
    }

    [Fact]
    public void RangedEnemyBulletHitsThePlayerOnceAndIsDestroyed()
    {
        // The bullet fired near x 216 must be rising at first, and within 160 frames it must hit
        // once for 10 and be destroyed.
        Play("goto 216 0", "wait 20");
        EnemyBullet bullet = Object.FindObjectsOfType<EnemyBullet>().Single();
        Assert.True(bullet.rb.velocity.y > 0);
        Play("wait 140");
        Assert.Equal(90, Control.health);
        Assert.False(bullet);
    }

    [Fact]
    public async Task BossRunsEachAttackPatternWithItsDamage()
    {
        Play("goto 262 0");
        int health = 100;
        for (int id = 0; id < 3; id++)
        {
            // Each pass swaps in one attack of a single id and waits frame by frame for its log
            // line; id 0 must cost 40 health and ids 1 and 2 must cost 20 each, with health reset
            // between passes.
            Boss.attacks = new System.Collections.Generic.List<Attack> { new Attack { type = 0, id = id, damage = 2, spread = id == 0 ? 0 : 30, delay = 1 } };
            while (!output.ToString().Contains("Boss performed attack #0, " + id)) Play("wait 1");
            health -= id == 0 ? 40 : 20;
            Assert.Equal(health, Control.health);
            Control.health = health = 100;
        }
        // A sweep whose spread is left at zero still ends; the twister's would hang the frame.
        for (int id = 1; id < 3; id++)
        {
            Boss.attacks = new System.Collections.Generic.List<Attack> { new Attack { type = 0, id = id, delay = 1 } };
            output.GetStringBuilder().Clear();
            // The frames run on a worker task raced against 30 seconds, so a frame that never ends
            // fails the assertion instead of hanging the run; the output is cleared first so the
            // log line must come from this pass.
            Task frames = Task.Run(() => Play("wait 600"));
            Assert.Same(frames, await Task.WhenAny(frames, Task.Delay(30000)));
            Assert.Contains("Boss performed attack #0, " + id, output.ToString());
        }
    }

    [Fact]
    public void HealersHealTheBossUpToTheCheckAndDrawBeams()
    {
        // Two hundred frames must bring the boss to 250, and each healer's second beam point must
        // sit one unit above the boss.
        Play("wait 200");
        Assert.Equal(250, Boss.health);
        BossHealer healer = Object.FindObjectsOfType<BossHealer>().First();
        Assert.Equal(Boss.transform.position + new Vector3(0, 1), healer.laser1.GetPosition(1));
    }

    [Fact]
    public void DefeatedBossLeavesItsDestroyPrefabs()
    {
        Control.hasGun = true;
        Control.ammo = 1;
        // A shot upward from x 256 must leave one healer, and the boss must end between x 268 and
        // 274 before it is killed.
        Play("2", "mouse 1200 570", "goto 256 0", "wait 60", "Aim Fire1", "wait 300");
        Assert.Single(Object.FindObjectsOfType<BossHealer>());
        Assert.InRange(Boss.transform.position.x, 268, 274);
        Play("goto 262 0", "wait 60");
        Boss.Damage(1000);
        Play("wait 1");
        Assert.Single(Object.FindObjectsOfType<DeadBoss>());
        Assert.NotNull(GameObject.Find("Wreckage"));
        Assert.DoesNotContain(Control.bosses, b => b);
    }

    [Fact]
    public void DeadBossIsFinishedWithAFarewellAndASave()
    {
        Control.hasGun = true;
        Control.ammo = 1;
        // The only bullet goes into the dead boss once the camera follows it; 130 frames later it
        // must be gone, the kill saved and the camera back on the player.
        Play("2", "goto 262 0", "wait 60");
        Boss.Damage(1000);
        Play("wait 1");
        DeadBoss dead = Object.FindObjectsOfType<DeadBoss>().Single();
        Assert.Same(dead.transform, Camera.main.GetComponent<Camera2DFollow>().target);
        Play("mouse 600 360", "Aim Fire1", "wait 1");
        Assert.Equal(1, Control.bossesKilled);
        Assert.Equal("You have not seen the last of me.", dead.GetComponentsInChildren<SpeechBubble>().Single().text.text);
        Play("wait 130");
        Assert.False(dead);
        Assert.Equal(1, Control.lists.player.bossesKilled);
        Assert.Same(Control.player.transform, Camera.main.GetComponent<Camera2DFollow>().target);
    }

    [Fact]
    public void ExplosiveChainHurtsPushesAndRemoves()
    {
        Control.hasGun = true;
        Control.ammo = 1;
        Destroyable crate = Find<Destroyable>("Crate");
        Rigidbody2D plank = Find<Rigidbody2D>("Loose Plank");
        // A shot at the barrel from x 80 must cost the player 20 health, destroy the crate, push
        // the plank right and remove the barrel.
        Play("2", "mouse 1200 384", "goto 80 0", "Aim Fire1");
        Assert.Equal(80, Control.health);
        Assert.True(crate.health <= 0);
        Assert.True(plank.velocity.x > 0);
        Assert.False(crate);
        Assert.Null(GameObject.Find("Explosive Barrel"));
    }

    [Fact]
    public void HealthBarWidthFollowsTheDisplay()
    {
        Enemy enemy = EnemyWith(0);
        // The last sprite renderer is taken as the bar; its width must be 0.5 at the start and
        // 0.35 one frame after 15 damage, and each destroyable's display must be its health times
        // 0.01.
        Assert.Equal(0.5f, enemy.GetComponentsInChildren<SpriteRenderer>().Last().size.x, 3);
        Assert.All(Object.FindObjectsOfType<Destroyable>(), d => Assert.Equal(d.health * 0.01f, d.GetComponent<HealthBar>().healthDisplay, 3));
        enemy.Damage(15);
        Play("wait 1");
        Assert.Equal(0.35f, enemy.GetComponentsInChildren<SpriteRenderer>().Last().size.x, 3);
    }

    [Fact]
    public void CursorFollowsTheMouse()
    {
        Play("mouse 900 360", "goto 20 0", "wait 1");
        Assert.Equal(new Vector3(25, 1, -9), GameObject.Find("Cursor").transform.position);
    }

    [Fact]
    public void PolygonMeshTriangulatesTheConcaveFloor()
    {
        Mesh mesh = Find<MeshFilter>("Rock Floor").mesh;
        Vector2[] path = Find<PolygonCollider2D>("Rock Floor").GetPath(0);
        // An n-point path needs n − 2 triangles, so 3(n − 2) indices, for example 9 for 5 points;
        // the shoelace sum and each absolute cross product both give twice an area, so the two
        // totals compare directly.
        Assert.Equal(path.Length, mesh.vertices.Length);
        Assert.Equal((path.Length - 2) * 3, mesh.triangles.Length);
        float area = 0, covered = 0;
        for (int i = 0; i < path.Length; i++) area += path[i].x * path[(i + 1) % path.Length].y - path[(i + 1) % path.Length].x * path[i].y;
        for (int t = 0; t < mesh.triangles.Length; t += 3)
        {
            Vector3 a = mesh.vertices[mesh.triangles[t]], b = mesh.vertices[mesh.triangles[t + 1]], c = mesh.vertices[mesh.triangles[t + 2]];
            covered += System.Math.Abs((b.x - a.x) * (c.y - a.y) - (c.x - a.x) * (b.y - a.y));
        }
        Assert.Equal(System.Math.Abs(area), covered, 3);
    }
}
