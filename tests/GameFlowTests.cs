/*
 * Drives the game through typed lines and checks the scene, managers, save file, time scale and
 * printed output that result. The lines are clicks on named buttons, input names, waits counted in
 * frames, goto moves and a hud dump. Most tests call NewGame first to reach the first level. Save
 * tests read the XML at SavePath and load tests rebuild the level from it, so the order of the
 * Play lines is the order of game events.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameFlowTests : GameTest
{
    [Fact]
    public void NewGameLoadsTheLevelWithThePlayerAtTheStart()
    {
        // Set before New, so the new game must place the player at (5, 0); the level must then
        // hold exactly one GameManager and one MusicManager.
        Control.playerPos = new Vector3(5, 0);
        Play("click New", "hud");
        Assert.Contains("Keys x 0 | Special keys x 0 | Ammo x 0 | Medkits x 0", output.ToString());
        Assert.Equal("LEVEL 1", SceneManager.GetActiveScene().name);
        Assert.Equal(new Vector3(5, 0), Control.player.transform.position);
        Assert.Single(Object.FindObjectsOfType<GameManager>());
        Assert.Single(Object.FindObjectsOfType<MusicManager>());
    }

    [Fact]
    public void SaveFromThePauseMenuWritesLiveThingsAndUnpauses()
    {
        NewGame();
        // Using the key at x 10 and then saving from the pause menu must leave that key out of the
        // XML while the special key and the note stay in, with a key count of 1; the save click
        // must also unpause.
        Play("goto 10 0", "Use", "wait 40", "Cancel", "click Save");
        string xml = File.ReadAllText(SavePath);
        Assert.DoesNotContain("<name>Key</name>", xml);
        Assert.Contains("<name>Special Key</name>", xml);
        Assert.Contains("<title>A torn page</title>", xml);
        Assert.Contains("<keys>1</keys>", xml);
        Assert.Equal(2, Control.lists.enemies.Count);
        Assert.Equal(5, Control.lists.doors.Count);
        Assert.Single(Control.lists.throwables);
        Assert.False(PauseMenuManager.pauseMenuManager.IsPaused);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LoadRebuildsTheLevelFromTheSave()
    {
        NewGame();
        // Opens the door at x 52, then saves at x 60 and reloads through the main menu; the
        // rebuilt Level must have 19 children, that door open, the player at (60, 0) and every
        // named object back.
        Play("wait 90", "goto 52 0", "Use", "goto 60 0", "Cancel", "click Save", "Cancel", "click Main Menu", "wait 2", "click Load", "wait 2");
        Transform level = GameObject.Find("Level").transform;
        Assert.Equal(19, level.childCount);
        Door[] doors = level.GetComponentsInChildren<Door>();
        Assert.True(doors.Single(d => d.transform.position.x == 52).open);
        Assert.True(doors.Single(d => d.id == 2).special);
        Assert.Equal("The boss waits past the wall.", level.GetComponentsInChildren<Note>().Single().body);
        Assert.All(level.GetComponentsInChildren<Enemy>(), e => Assert.Equal(1, e.transform.localScale.y));
        Assert.Equal(new Vector3(60, 0), Control.player.transform.position);
        Assert.All(new[] { "Lever", "Explosive Barrel", "Crate", "Loose Plank", "Sound Area", "Gravel Floor", "Low Roof", "Rock Floor", "Old Man", "Cursor" }, n => Assert.NotNull(GameObject.Find(n)));
        Assert.Equal(2, Object.FindObjectsOfType<BossHealer>().Length);
        // After a load, using the thing at x 70 must still play the player's third clip but leave
        // the door at x 100 shut, unlike a fresh level in PlayerTests, where the same use opens
        // it.
        Play("goto 70 0", "Use");
        Assert.Equal(Player.clips[2], Player.audioSources[2].clip);
        Assert.False(doors.Single(d => d.transform.position.x == 100).open);
    }

    [Fact]
    public void LoadWithoutASaveStartsANewGame()
    {
        // With no file at SavePath, the load must fall back to a new level and the loading flag
        // must end false.
        Play("click Load", "wait 2");
        Assert.Equal("LEVEL 1", SceneManager.GetActiveScene().name);
        Assert.False(Control.loading);
        Assert.NotNull(GameObject.Find("Lever"));
    }

    [Fact]
    public void DeathSlowsTimeThenLoadsTheLastSave()
    {
        NewGame();
        Control.Save();
        Play("goto 20 0");
        // The save made at the start holds the player at (0, 0); death must set the time scale to
        // 0.3, and the reload must come after 95 frames but within 105.
        Player.Damage(100);
        Assert.Equal(0.3f, Time.timeScale);
        Play("wait 95");
        Assert.DoesNotContain("Loaded last saved game", output.ToString());
        Play("wait 10");
        Assert.Contains("Loaded last saved game", output.ToString());
        Assert.Equal(new Vector3(0, 0), Control.player.transform.position);
    }

    [Fact]
    public void MainMenuSkipsTheIntroAndDropsTheMenusSecondManagers()
    {
        NewGame();
        GameManager first = Control;
        // Back at the menu, the camera's Skip bool must be set and the GameManager from the level
        // must be the only one left.
        Play("Cancel", "click Main Menu", "wait 2");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Camera.main.GetComponent<Animator>().GetBool("Skip"));
        Assert.Same(first, Object.FindObjectsOfType<GameManager>().Single());
        Assert.Single(Object.FindObjectsOfType<MusicManager>());
    }

    [Fact]
    public void QuitEndsTheApplication()
    {
        Play("click Quit");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void CancelPausesAndResumes()
    {
        NewGame();
        Play("Cancel");
        Assert.True(GameObject.Find("Pause Menu") != null);
        Assert.Null(GameObject.Find("Keys Text"));
        Assert.Equal(0, Time.timeScale);
        // The second Cancel comes a frame after the first and must bring the HUD back, with no
        // note panel and time at 1.
        Play("wait 1", "Cancel");
        Assert.False(PauseMenuManager.pauseMenuManager.IsPaused);
        Assert.NotNull(GameObject.Find("Keys Text"));
        Assert.Null(GameObject.Find("Note Panel"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ANoteOpenAtThePauseIsOpenAfterIt()
    {
        NewGame();
        // A note opened at x 46 must hide while the game is paused and come back on resume, with
        // time still at 0, as it is whenever a note is open.
        Play("goto 46 0", "Use", "Cancel");
        Assert.Null(GameObject.Find("Note Panel"));
        Play("wait 1", "Cancel");
        Assert.NotNull(GameObject.Find("Note Panel"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void HudShowsCountsAndHealth()
    {
        NewGame();
        Control.keys = 2; Control.specialKeys = 1; Control.ammo = 16; Control.healAmmo = 3; Control.health = 25;
        // Health 25 of 100 must show as a fill of 0.25, with red 0.75 and green 0.25.
        Play("wait 1", "hud");
        Assert.Contains("Keys x 2 | Special keys x 1 | Ammo x 16 | Medkits x 3", output.ToString());
        Assert.Contains("Health bar fill 0.25, colour r 0.75 g 0.25", output.ToString());
    }

    [Fact]
    public void NoteOpensWithItsTextAndCloses()
    {
        NewGame();
        Play("goto 46 0", "Use", "hud");
        Assert.Contains("Note: A torn page / The boss waits past the wall.", output.ToString());
        Assert.Null(GameObject.Find("Ammo Text"));
        Assert.Equal(0, Time.timeScale);
        Play("click Close Note");
        Assert.Null(GameObject.Find("Note Panel"));
        Assert.NotNull(GameObject.Find("Ammo Text"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void GraphicsButtonsFlipTheProfileAndLabels()
    {
        // Each click flips one post-processing model; the labels and the profile are read after a
        // trip through a level and back, so the flips must outlast both scene changes.
        Play("click Grain", "click Bloom", "click New", "Cancel", "click Main Menu", "hud");
        Assert.Contains("GRAIN: True", output.ToString());
        Assert.Contains("BLOOM: False", output.ToString());
        Assert.Contains("VIGNETTE: True", output.ToString());
        Assert.True(Find<GraphicsMenuManager>("Graphics Menu").profile.grain.enabled);
    }

    [Fact]
    public void MusicChoosesAnotherTrackWhenOneEnds()
    {
        Play("wait 1");
        AudioSource source = MusicManager.music.GetComponent<AudioSource>();
        Assert.True(source.isPlaying);
        // Waits the clip's length at 60 frames a second plus two, for example 182 frames for a
        // 3-second clip, so the first track has run out before the second check.
        Play("wait " + (int)(source.clip.length * 60 + 2));
        Assert.True(source.isPlaying);
    }

    [Fact]
    public void DialogStartsOnEntryAndShowsLinesInBubblesThenSaves()
    {
        NewGame();
        DialogGenerator npc = Find<DialogGenerator>("Old Man");
        // Four hundred frames away from the old man must bring no bubble and no save; at x 160 the
        // first line must show, the second 160 frames later, and after 150 more the bubbles must
        // be gone and the save written.
        Play("wait 400");
        Assert.Empty(npc.GetComponentsInChildren<SpeechBubble>());
        Assert.False(File.Exists(SavePath));
        Play("goto 160 0");
        Assert.Equal("Hello there.", npc.GetComponentsInChildren<SpeechBubble>().Single().text.text);
        Play("wait 160");
        Assert.Equal("Mind the dark past the wall.", npc.GetComponentsInChildren<SpeechBubble>().Single().text.text);
        Play("wait 150");
        Assert.Empty(npc.GetComponentsInChildren<SpeechBubble>());
        Assert.True(File.Exists(SavePath));
    }
}
