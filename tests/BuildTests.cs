/*
 * Round-trips a save: the file must hold an object list, and after the counts are zeroed, a load
 * and two frames must restore the keys, the ammo, ten items and the player's scene.
 */
using System.IO;
using Xunit;

public class BuildTests : GameTest
{
    [Fact]
    public void SaveThenLoadCarriesTheObjectListThroughSaveKen()
    {
        NewGame();
        Control.keys = 3;
        Control.ammo = 7;
        Control.Save();
        Assert.Contains("<ObjectList", File.ReadAllText(SavePath));

        Control.keys = 0;
        Control.ammo = 0;
        Control.Load();
        Play("wait 2");

        Assert.Equal(3, Control.keys);
        Assert.Equal(7, Control.ammo);
        Assert.Equal(10, Control.lists.items.Count);
        Assert.Equal("LEVEL 1", Control.lists.player.scene);
    }
}
