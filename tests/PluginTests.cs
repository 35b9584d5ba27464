/*
 * Checks the plug-in's life cycle through the shared Host.Game: the log from loading, atlas
 * loading on mods init, unloading and disabling. Host makes the tests run one at a time. Each test
 * that unloads or disables restores the state in a finally block, because later tests use the same
 * process-wide game and static values.
 */
using System.Linq;
using spearsnail;
using Xunit;

public class PluginTests
{
    [Fact]
    public void Loading_logs_the_wake_up_under_the_plugin_name()
    {
        Assert.Contains("[Info   :Spear Snail] Wake up Spear Snail1.1.0", Host.LoadLog);
    }

    [Fact]
    public void Mods_init_loads_both_atlases_once()
    {
        Assert.Contains("LOADED ASSETS Spear Snail ConeSnail", Host.LoadLog);
        foreach (var name in new[] { "ConesnailShellA", "ConesnailShellB", "BiospearGradient1", "BiospearGradient2", "BiospearGradient3" })
            Assert.Equal(name, Futile.atlasManager.GetElementWithName(name).name);

        // A second mods init must reload nothing and log no failure. The needle below then checks
        // that the poison hooks were not added a second time, since the lizard loses only a single
        // 0.005 in one frame.
        var log = Host.Capture(Host.Game.OnModsInit);
        Assert.DoesNotContain("LOADED ASSETS", log);
        Assert.DoesNotContain("FAIL", log);
        var room = Host.NewRoom();
        var lizard = Host.Spawn(room, CreatureTemplate.Type.BlueLizard, 10, 10);
        Host.Needle(room, lizard, 1f);
        Host.Run(room, 1);
        Assert.Equal(1f - 0.005f, ((HealthState)lizard.State).health, 5); // the poison hooks run once a frame
    }

    [Fact]
    public void Unload_resources_drops_both_atlases()
    {
        try
        {
            Host.Game.UnloadResources();
            Assert.False(Futile.atlasManager.DoesContainAtlas("Conesnail"));
            Assert.False(Futile.atlasManager.DoesContainAtlas("BiospearGradient"));
            // Once the atlas is gone, making a sprite from one of its element names throws.
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => new FSprite("ConesnailShellA", true));
        }
        finally { Host.Capture(Host.Game.OnModsInit); }
        Assert.True(Futile.atlasManager.DoesContainAtlas("Conesnail"));
    }

    [Fact]
    public void Disabling_this_mod_removes_its_unlock_and_values_and_another_mod_changes_nothing()
    {
        var unlock = SandboxUnlockID.SpearSnail;
        // A disable list without this mod's id changes nothing.
        Host.Game.OnModsDisabled([new ModManager.Mod { id = "someone.else" }]);
        Assert.Contains(unlock, MultiplayerUnlocks.CreatureUnlockList);
        Assert.NotNull(CustomTemplates.SpearSnail);
        try
        {
            // Removal is keyed on the id that Host reads from modinfo.json, and here that id is
            // found among other mods.
            Host.Game.OnModsDisabled([new ModManager.Mod { id = "someone.else" }, new ModManager.Mod { id = Host.ModId }]);
            Assert.DoesNotContain(unlock, MultiplayerUnlocks.CreatureUnlockList);
            Assert.Null(SandboxUnlockID.SpearSnail);
            Assert.Null(CustomTemplates.SpearSnail);
            Assert.DoesNotContain("SpearSnail", MultiplayerUnlocks.SandboxUnlockID.values);
            Assert.DoesNotContain("SpearSnail", CreatureTemplate.Type.values);
        }
        finally
        {
            // The game would restart to enable the mod again; the other tests need it as it was.
            CustomTemplates.SpearSnail = new("SpearSnail", true);
            // Both values are registered again under the same name and the unlock is re-added, so
            // later tests find them.
            SandboxUnlockID.SpearSnail = new("SpearSnail", true);
            MultiplayerUnlocks.CreatureUnlockList.Add(SandboxUnlockID.SpearSnail);
        }
    }
}
