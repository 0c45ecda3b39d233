/*
 * Checks the player's controls and item use on a level that the constructor starts with NewGame
 * before each test. Tests set GameManager counts and flags directly, move with goto, press inputs
 * by name and wait frames, then read the player, the animator, doors, enemies and sounds. DoorAt
 * and GroundEnemy pick objects by x position and id and skip list entries that test false.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class PlayerTests : GameTest
{
    public PlayerTests() => NewGame();

    Animator Anim => Player.GetComponent<Animator>();
    Door DoorAt(float x) => Control.doors.Single(d => d && d.transform.position.x == x);
    Enemy GroundEnemy => Control.enemies.First(e => e && e.id == 0);

    [Fact]
    public void CrawlLiesDownAndStandsUpOnlyWithoutARoof()
    {
        // Crawl is given for one line only, so after a frame without it the player must stand and
        // get the tall collider back, but under the roof at x 133 must stay down.
        Play("Crawl");
        Assert.True(Player.crawling);
        Assert.Equal(new Vector2(2.2f, 0.9f), Player.playerCollider.size);
        Play("wait 1");
        Assert.False(Player.crawling);
        Assert.Equal(new Vector2(0.9f, 2.3f), Player.playerCollider.size);
        Play("goto 133 0", "Crawl", "wait 1");
        Assert.True(Player.crawling);
    }

    [Fact]
    public void CrawlingEquipsAnOwnedCandleAndDropsAHeldThrowable()
    {
        Control.hasBat = true;
        // With the bat equipped as slot 3, crawling while holding the box must drop it with
        // gravity back at 1 and keep slot 0 hidden; once a candle is owned, crawling must switch
        // to slot 0.
        Play("4", "goto 76 0", "Use", "Crawl");
        Assert.Equal(3, Player.equipped);
        Assert.False(Player.items[0].activeSelf);
        Assert.Null(Player.thrower);
        Assert.Equal(1, Find<Rigidbody2D>("Throwable Box").gravityScale);
        Control.hasCandle = true;
        Play("wait 1", "Crawl");
        Assert.Equal(0, Player.equipped);
    }

    [Fact]
    public void EquipTakesOnlyOwnedItems()
    {
        // Number keys pick the slot one lower, so "4" is slot 3; without the bat that slot must
        // stay inactive, and "3" must leave only slot 2 shown.
        Play("4");
        Assert.False(Player.items[3].activeSelf);
        Control.hasBat = true;
        Control.hasMedkit = true;
        Play("4");
        Assert.Equal(3, Player.equipped);
        Assert.Equal(3, Anim.GetInteger("Equipped"));
        Play("3");
        Assert.Equal(new[] { false, false, true, false }, Player.items.Select(i => i.activeSelf));
    }

    [Fact]
    public void PickingUpEveryItemKind()
    {
        Play("goto 10 0");
        Item key = Control.items.First(i => i && i.id == 0);
        Assert.Equal(key.sprites[1], key.GetComponent<SpriteRenderer>().sprite);
        Play("goto 0 0");
        Assert.Equal(key.sprites[0], key.GetComponent<SpriteRenderer>().sprite);
        // Items 0 to 8 lie 4 apart from x 10 (10, 14, …, 42); each is used and given 31 frames,
        // and afterwards only notes may remain in the item list.
        for (int id = 0; id < 9; id++) Play("goto " + (10 + 4 * id) + " 0", "Use", "wait 31");
        Assert.Equal((1, 1, 32, 3), (Control.keys, Control.specialKeys, Control.ammo, Control.healAmmo));
        Assert.True(Control.hasCandle && Control.hasGun && Control.hasMedkit && Control.hasBat);
        Assert.Equal(3, Player.equipped);
        Assert.Contains(Object.FindObjectsOfType<TextMeshProUGUI>(), t => t.text == "Bat");
        Assert.Equal(Player.clips[0], Player.audioSources[2].clip);
        Assert.DoesNotContain(Control.items, i => i && i.GetComponent<Note>() == null);
        Assert.Equal(1, Control.lists.player.keys);
        Assert.True(Control.lists.player.hasBat);
    }

    [Fact]
    public void DoorsOpenByTheirKeyRules()
    {
        // The door at x 56 must refuse with its locked sound until a key is given, then use it up;
        // the door at 60 must take the special key, the one at 52 must open with no key left, and
        // the one at 64 must stay shut and play its third sound.
        Play("wait 90", "goto 56 0", "Use");
        Assert.False(DoorAt(56).open);
        Assert.Contains(Object.FindObjectsOfType<TextMeshProUGUI>(), t => t.text == "Locked");
        Assert.Equal(DoorAt(56).sounds[1], DoorAt(56).GetComponent<AudioSource>().clip);
        Control.keys = 1;
        Play("wait 121", "Use", "goto 60 0", "wait 121", "Use");
        Door locked = DoorAt(56);
        Assert.True(locked.open && !DoorAt(60).open);
        Assert.Equal(0, Control.keys);
        Assert.All(locked.GetComponents<Collider2D>(), c => Assert.False(c.enabled));
        Assert.False(locked.dark.activeSelf);
        Assert.Equal(locked.sprites[2], locked.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal("Background", locked.GetComponent<SpriteRenderer>().sortingLayerName);
        Control.specialKeys = 1;
        Play("wait 121", "Use", "goto 64 0", "wait 121", "Use", "goto 52 0", "wait 121", "Use");
        Assert.True(DoorAt(60).open && DoorAt(52).open && !DoorAt(64).open);
        Assert.Equal(0, Control.specialKeys);
        Assert.Equal(DoorAt(64).sounds[2], DoorAt(64).GetComponent<AudioSource>().clip);
    }

    [Fact]
    public void InteractableRunsItsEventAndSound()
    {
        Play("goto 70 0", "Use");
        Assert.True(DoorAt(100).open);
        Assert.Equal(Player.clips[2], Player.audioSources[2].clip);
    }

    [Fact]
    public void ThrowablePickedUpAimedAndThrown()
    {
        // While the box is held it must have no gravity and no circle collider; a throw toward the
        // mouse on the right must clear the thrower and the laser and leave the box moving right
        // faster than 15.
        Play("goto 76 0", "Use");
        Throwable box = Player.thrower;
        Assert.Equal(0, box.GetComponent<Rigidbody2D>().gravityScale);
        Assert.False(box.GetComponent<CircleCollider2D>().enabled);
        Play("mouse 1200 384", "Aim");
        Assert.Equal(box.transform.position, (Vector3)Find<LineRenderer>("Laser").GetPosition(0));
        Play("Aim Fire1", "wait 1");
        Assert.Null(Player.thrower);
        Assert.Null(GameObject.Find("Laser"));
        Assert.True(box.GetComponent<Rigidbody2D>().velocity.x > 15);
        Assert.True(box.GetComponent<CircleCollider2D>().enabled);
    }

    [Fact]
    public void MedkitHealsOnlyBelowFullHealth()
    {
        // At full health the medkit must do nothing; at 40, one use must heal 50, up to 90, and
        // spend one medkit.
        Control.hasMedkit = true;
        Control.healAmmo = 2;
        Play("3", "Fire1");
        Assert.Equal((100, 2), (Control.health, Control.healAmmo));
        Control.health = 40;
        Play("Fire1");
        Assert.Equal((90, 1), (Control.health, Control.healAmmo));
    }

    [Fact]
    public void GunShotHurtsTheTargetAndAlertsEnemies()
    {
        Control.hasGun = true;
        Control.ammo = 1;
        // One shot from x 197 must leave the enemy at 35, spend the only bullet and alert the
        // enemy for more than 590 frames; a second pull with no ammo must not hurt it.
        Play("2", "mouse 1200 384", "goto 197 0", "Aim Fire1");
        Assert.Equal(35, GroundEnemy.health);
        Assert.Equal(0, Control.ammo);
        Assert.True(GroundEnemy.cooldown > 590);
        Assert.True(Player.arms.transform.rotation.z < 0.05f);
        Play("wait 20", "Aim Fire1");
        Assert.Equal(35, GroundEnemy.health);
    }

    [Fact]
    public void GunShotDamagesADestroyable()
    {
        Control.hasGun = true;
        Control.ammo = 1;
        Play("2", "mouse 0 384", "goto 89 0", "Aim Fire1");
        Assert.Equal(20, Find<Destroyable>("Crate").health);
    }

    [Fact]
    public void BatSweepHitsTheEnemyAndDestroyable()
    {
        Control.hasBat = true;
        // The bat must hurt the enemy without killing it; 31 frames later, a sweep to the left
        // must bring the crate to 30 or less.
        Play("4", "mouse 1200 384", "goto 198 0", "Fire1");
        Assert.InRange(GroundEnemy.health, 1, 49);
        Destroyable crate = Find<Destroyable>("Crate");
        Play("mouse 0 384", "goto 89 0", "wait 31", "Fire1");
        Assert.True(crate.health <= 30);
    }

    [Fact]
    public void FootstepsFollowTheSoundAreaAndFloor()
    {
        // Stepping into the sound area at x 110 must set sound index 1, the Cave snapshot and the
        // second footstep clip; the floor near x 120 must switch to the third.
        Play("mouse 1200 300", "goto 110 0", "wait 1", "goto 111 0");
        Assert.Equal(1, SoundManager.sound.soundIndex);
        Assert.Equal("Cave", Find<SoundArea>("Sound Area").snapshot.audioMixer.current.name);
        Assert.Equal(Player.footstepSounds[1], Player.audioSources[1].clip);
        Play("wait 1", "goto 120 0", "wait 1", "goto 121 0");
        Assert.Equal(Player.footstepSounds[2], Player.audioSources[1].clip);
    }

    [Fact]
    public void PlayerFacesTheMouse()
    {
        // A mouse on the left must flip the player to scale x -1; walking toward a mouse on the
        // right must set WalkingForward, which a still frame clears.
        Play("mouse 0 300", "wait 1");
        Assert.Equal(-1, Player.transform.localScale.x);
        Play("mouse 1200 300", "goto 5 0");
        Assert.Equal(1, Player.transform.localScale.x);
        Assert.True(Anim.GetBool("WalkingForward"));
        Play("wait 1");
        Assert.False(Anim.GetBool("WalkingForward"));
    }
}
