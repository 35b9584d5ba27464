/*
 * Checks spear snail behaviour in live rooms: growing and firing a needle, picking a target,
 * dying, drawing, and the rule overrides that set it apart from plain snails. Progress is read
 * from the log that Host.Run captures, where each SM_Spear_Pull sound marks one growth step. The
 * fired needle is found among the room's updated objects.
 */
using System.Linq;
using RWCustom;
using spearsnail;
using Xunit;

public class SnailTests
{
    /// <summary>
    /// Counts lines that hold the text, not occurrences, so two on one line count once.
    /// </summary>
    static int Count(string log, string text) => log.Split('\n').Count(l => l.Contains(text));
    static Spear Needle(Room room) => room.updateList.OfType<Spear>().FirstOrDefault();

    [Fact]
    public void Attack_grows_the_spear_clicks_and_shoots_a_poison_needle_then_cools_down()
    {
        var room = Host.NewRoom();
        var snail = (Snail)Host.Spawn(room, CustomTemplates.SpearSnail, 10, 5);
        var lizard = Host.Spawn(room, CreatureTemplate.Type.BlueLizard, 10, 15);
        var log = Host.Run(room, 300, () => Needle(room)?.mode == Weapon.Mode.StuckInCreature);

        // Three growth clicks happen, all of them before the needle is grabbed.
        Assert.Equal(3, Count(log, "sound SM_Spear_Pull"));
        Assert.True(log.LastIndexOf("SM_Spear_Pull") < log.IndexOf("sound SM_Spear_Grab"));
        Assert.Contains("Throw dir: 0", log);
        var needle = Needle(room);
        Assert.True(needle.IsNeedle);
        Assert.Same(lizard.mainBodyChunk, needle.stuckInChunk);
        Assert.Same(snail, needle.GetSpearData().creator);
        Assert.True(needle.GetSpearData().poisonAmount > 0.99f);
        Assert.Equal(snail.shellColor[0], needle.GetSpearData().spearGradient);
        // Firing also leaves an Umbilical in the room's update list.
        Assert.NotEmpty(room.updateList.OfType<Umbilical>());

        // Cooldown: no new spear while it runs (240 to 400 frames), then one grows for a new threat.
        Assert.Equal(0, Count(Host.Run(room, 230), "SM_Spear_Pull"));
        // 230 frames is below the 240 minimum, so there is no click and still only the first
        // needle.
        Assert.Single(room.updateList.OfType<Spear>()); // one click, one needle
        Host.Spawn(room, CreatureTemplate.Type.BlueLizard, 10, 15);
        // With 200 more frames the total reaches 430, past the 400 maximum, so a new spear must
        // have begun growing.
        Assert.NotEqual(0, Count(Host.Run(room, 200), "SM_Spear_Pull"));
    }

    [Fact]
    public void Attack_aims_at_the_creature_it_is_most_uneasy_about()
    {
        var room = Host.NewRoom();
        Host.Spawn(room, CustomTemplates.SpearSnail, 10, 5);
        Host.Spawn(room, CreatureTemplate.Type.BrotherLongLegs, 13, 15); // feared at 0.8
        var lizard = Host.Spawn(room, CreatureTemplate.Type.BlueLizard, 7, 15); // uncomfortable at 1
        Host.Run(room, 300, () => Needle(room)?.mode == Weapon.Mode.StuckInCreature);
        Assert.Same(lizard, Needle(room).stuckInChunk.owner);
    }

    [Fact]
    public void Dying_lets_go_of_the_needle_and_ends_the_spear()
    {
        var room = Host.NewRoom();
        var growing = (Snail)Host.Spawn(room, CustomTemplates.SpearSnail, 10, 5);
        var holder = (Snail)Host.Spawn(room, CustomTemplates.SpearSnail, 10, 8);
        Host.Spawn(room, CreatureTemplate.Type.BlueLizard, 20, 5); // to the side: they turn before shooting, so hold the needle a while
        // Index 9 is the spear sprite that the snail's graphics add.
        FSprite Spear(Snail snail) => room.camera.spriteLeasers[snail.graphicsModule].sprites[9];

        // A visible spear sprite shows that the first snail has started growing before it dies.
        Host.Run(room, 300, () => growing.graphicsModule != null && Spear(growing).alpha > 0f);
        growing.Die();
        // The second snail is left to finish and hold its needle in its one grasp.
        Host.Run(room, 300, () => holder.grasps[0] != null);
        var needle = (Spear)holder.grasps[0].grabbed;
        Assert.Equal(0f, room.camera.spriteLeasers[needle].sprites[0].alpha); // hidden while held
        holder.Die();
        // Death releases the grasp at once, before any frame runs.
        Assert.Null(holder.grasps[0]);

        Host.Run(room, 20);
        Assert.Equal(Weapon.Mode.Free, needle.mode);
        Assert.Equal(1f, room.camera.spriteLeasers[needle].sprites[0].alpha);
        // Both spear sprites end hidden, including the one killed mid-growth.
        Assert.Equal((0f, 0f), (Spear(growing).alpha, Spear(holder).alpha));
    }

    [Fact]
    public void Looks_a_cone_shell_and_spear_sprites_that_grow_with_each_mini_click()
    {
        var room = Host.NewRoom();
        var snail = (Snail)Host.Spawn(room, CustomTemplates.SpearSnail, 10, 5);
        var plain = Host.Spawn(room, CreatureTemplate.Type.Snail, 3, 5);
        Host.Run(room, 1);
        var sprites = room.camera.spriteLeasers[snail.graphicsModule].sprites;
        // The spear snail has two sprites more than a plain snail's nine: the spear at 9 and its
        // gradient at 10.
        Assert.Equal(9, room.camera.spriteLeasers[plain.graphicsModule].sprites.Length);
        Assert.Equal(11, sprites.Length);
        Assert.Equal(("ConesnailShellA", snail.shellColor[0]), (sprites[6].element.name, sprites[6].color));
        Assert.Equal(("ConesnailShellB", snail.shellColor[1]), (sprites[7].element.name, sprites[7].color));
        Assert.Equal(("BioSpear1", "BiospearGradient1"), (sprites[9].element.name, sprites[10].element.name));
        Assert.Equal((0f, 0f), (sprites[9].alpha, sprites[10].alpha));
        Assert.Same(room.camera.ReturnFContainer("Midground"), sprites[10].container);

        Host.Spawn(room, CreatureTemplate.Type.BlueLizard, 10, 15);
        var heights = new float[4];
        // Each frame's pulls are added up and the spear height is stored under the running count,
        // so heights[0] stays 0. The loop stops after three pulls or 200 frames.
        for (int frame = 0, pulls = 0; frame < 200 && pulls < 3; frame++)
            if ((pulls += Count(Host.Run(room, 1), "SM_Spear_Pull")) > 0) heights[pulls] = sprites[9].scaleY;
        // For a size s, the heights after one, two and three clicks are 0.3s, 0.5s and 0.7s.
        Assert.Equal(new[] { 0f, 0.3f * snail.size, 0.5f * snail.size, 0.7f * snail.size }, heights);
        Assert.Equal((1f, snail.shellColor[0]), (sprites[10].alpha, sprites[10].color));
    }

    [Fact]
    public void Rules_idle_tiles_terrain_impact_and_unease_apply_to_spear_snails_only()
    {
        var room = Host.NewRoom(); // floor at row 2, water below row 4
        var spearSnail = (Snail)Host.Spawn(room, CustomTemplates.SpearSnail, 5, 10);
        var plain = (Snail)Host.Spawn(room, CreatureTemplate.Type.Snail, 8, 10);
        // Rows 8 and 7 score 200 and 100 above a plain snail, and row 3, in the water, scores 100
        // below.
        foreach (var (y, bonus) in new[] { (8, 200f), (7, 100f), (3, -100f) })
        {
            var tile = new WorldCoordinate(0, 5, y, -1);
            Assert.Equal(plain.AI.TileIdleScore(tile) + bonus, spearSnail.AI.TileIdleScore(tile));
        }

        // Cleared first so only TerrainImpact can set it. A plain snail gets one from the downward
        // impact, but a spear snail does not.
        plain.suckPoint = spearSnail.suckPoint = null;
        plain.TerrainImpact(0, new IntVector2(0, -1), 10f, true);
        spearSnail.TerrainImpact(0, new IntVector2(0, -1), 10f, true);
        Assert.NotNull(plain.suckPoint);
        Assert.Null(spearSnail.suckPoint);

        var longLegs = Host.Spawn(room, CreatureTemplate.Type.BrotherLongLegs, 20, 10);
        // Unease toward the long legs is 1.6, compared to five decimal places.
        Assert.Equal(1.6f, spearSnail.AI.CreatureUnease(longLegs.abstractCreature), 5);
    }
}
