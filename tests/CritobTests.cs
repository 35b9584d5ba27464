/*
 * Checks that the spear snail is registered in the game's static world, and that a realized one
 * differs from a plain snail. The first test reads Host.LoadLog so that Host's static constructor,
 * which enables the plug-in and runs mods init, has run before any template is read. The second
 * test spawns both snails into one fresh room and compares them.
 */
using System.Linq;
using spearsnail;
using Xunit;
using Kind = CreatureTemplate.Relationship.Type;

public class CritobTests
{
    [Fact]
    public void Registration_adds_the_template_its_unlock_and_relationships_both_ways()
    {
        // Without this read, a test that ran first could find no SpearSnail template.
        _ = Host.LoadLog;
        var template = StaticWorld.GetCreatureTemplate(CustomTemplates.SpearSnail);
        Assert.Equal("SpearSnail", template.name);
        Assert.Equal(CreatureTemplate.Type.Snail, template.ancestor.type);
        Assert.Equal(1, template.grasps);
        Assert.Contains(SandboxUnlockID.SpearSnail, MultiplayerUnlocks.CreatureUnlockList);

        Assert.Equal(new(Kind.Uncomfortable, 1f), template.CreatureRelationship(CreatureTemplate.Type.Slugcat));
        Assert.Equal(new(Kind.Afraid, 0.8f), template.CreatureRelationship(CreatureTemplate.Type.BrotherLongLegs));
        Assert.Equal(new(Kind.Eats, 0.3f), StaticWorld.GetCreatureTemplate(CreatureTemplate.Type.BigEel).CreatureRelationship(CustomTemplates.SpearSnail));
        Assert.Equal(new(Kind.Uncomfortable, 1f), StaticWorld.GetCreatureTemplate(CreatureTemplate.Type.Scavenger).CreatureRelationship(CustomTemplates.SpearSnail));
        // Single fails unless exactly one quantified template exists; Host adds the fly one.
        var quantified = StaticWorld.creatureTemplates.Single(t => t.quantified);
        Assert.Equal(new(Kind.Afraid, 0.1f), quantified.CreatureRelationship(CustomTemplates.SpearSnail));
        Assert.Equal(new(Kind.Uncomfortable, 0.5f), template.CreatureRelationship(quantified.type));
        // The copy is the spear snail's own: the plain snail's relationships are untouched.
        Assert.Equal(default, StaticWorld.GetCreatureTemplate(CreatureTemplate.Type.Snail).CreatureRelationship(CreatureTemplate.Type.Slugcat));
    }

    [Fact]
    public void A_realized_spear_snail_is_a_larger_snail_with_snail_AI_and_health()
    {
        var room = Host.NewRoom();
        var plain = (Snail)Host.Spawn(room, CreatureTemplate.Type.Snail, 5, 5);
        var spearSnail = (Snail)Host.Spawn(room, CustomTemplates.SpearSnail, 10, 5);
        // The spear snail is 1.3 times the plain snail's size, compared to five decimal places.
        Assert.Equal(plain.size * 1.3f, spearSnail.size, 5);
        Assert.Same(spearSnail, spearSnail.AI.snail);
        Assert.IsType<HealthState>(spearSnail.State);
        Assert.Single(spearSnail.grasps);
        Assert.Empty(plain.grasps);
    }
}
