/*
 * Checks what a poisoned needle does while it is lodged in a creature, what happens when one is
 * thrown into a spear snail, and how a needle is drawn. Needles come from Host.Needle and frames
 * from Host.Run. Poison is read back from the needle's spear data.
 */
using RWCustom;
using spearsnail;
using UnityEngine;
using Xunit;

public class PoisonTests
{
    [Fact]
    public void Poison_drains_a_struck_creature_until_it_dies_and_stuns_light_ones()
    {
        var room = Host.NewRoom();
        var lizard = Host.Spawn(room, CreatureTemplate.Type.BlueLizard, 10, 10);
        var needle = Host.Needle(room, lizard, 1f);
        var health = (HealthState)lizard.State;
        Host.Run(room, 1);
        // After one frame, health drops by 0.005 divided by the lizard's base damage resistance,
        // and the needle loses 0.0008333 poison. At that rate a full needle empties in about 1200
        // frames.
        Assert.Equal(1f - 0.005f / lizard.Template.baseDamageResistance, health.health, 5);
        Assert.Equal(1f - 0.0008333f, needle.GetSpearData().poisonAmount, 5);
        Host.Run(room, 300, () => lizard.dead);
        Assert.True(lizard.dead);
        Assert.True(health.health <= 0f);
        // The remaining poison is kept to show that draining stops once the lizard is dead.
        var left = needle.GetSpearData().poisonAmount;
        Host.Run(room, 10);
        Assert.Equal(left, needle.GetSpearData().poisonAmount); // a dead creature takes no more

        // The player's state is no HealthState: the poison only stuns, light creatures and not heavy ones.
        room = Host.NewRoom();
        var light = Host.Spawn(room, CreatureTemplate.Type.Slugcat, 10, 10);
        var heavy = Host.Spawn(room, CreatureTemplate.Type.Slugcat, 20, 10);
        heavy.firstChunk.mass = 12f;
        // A plain CreatureState has no health. The two slugcats differ only in mass, which is 12
        // for the heavy one.
        foreach (var c in new[] { light, heavy }) { c.abstractCreature.state = new CreatureState(c.abstractCreature); Host.Needle(room, c, 1f); }
        bool lightStunned = false, heavyStunned = false;
        // 1300 frames outlast the roughly 1200 that a full needle takes. The check never returns
        // true, so every frame runs and any stun seen is remembered.
        Host.Run(room, 1300, () => { lightStunned |= light.stun > 0; heavyStunned |= heavy.stun > 0; return false; });
        Assert.True(lightStunned);
        Assert.False(heavyStunned);
    }

    [Fact]
    public void A_needle_in_a_spear_snail_does_nothing()
    {
        var room = Host.NewRoom();
        var snail = Host.Spawn(room, CustomTemplates.SpearSnail, 10, 10);
        var needle = Host.Needle(room, snail, 1f);
        Host.Run(room, 5);
        Assert.Equal(1f, needle.GetSpearData().poisonAmount);
        Assert.Equal(1f, ((HealthState)snail.State).health);
    }

    [Fact]
    public void A_needle_thrown_into_a_spear_snail_takes_its_poison_unless_already_poisoned()
    {
        var room = Host.NewRoom();
        var snail = (Snail)Host.Spawn(room, CustomTemplates.SpearSnail, 10, 5);
        var scavenger = Host.Spawn(room, CreatureTemplate.Type.Scavenger, 10, 15);
        var defaultGradient = new Color(0.62f, 0.36f, 0.82f, 1f);
        // A needle at 0.2 leaves at 0.5 with the snail's first shell colour as its gradient. A
        // needle at 0.8 keeps 0.8 and the default gradient.
        foreach (var (before, after, gradient) in new[] { (0.2f, 0.5f, snail.shellColor[0]), (0.8f, 0.8f, defaultGradient) })
        {
            var needle = Host.Needle(room, null, before, 10, 12);
            // The scavenger throws straight down from row 12 onto the snail at row 5.
            needle.Thrown(scavenger, needle.firstChunk.pos, null, new IntVector2(0, -1), 1f, false);
            Host.Run(room, 10, () => needle.mode == Weapon.Mode.StuckInCreature);
            Assert.Same(snail, needle.stuckInChunk.owner);
            Assert.Equal((after, gradient), (needle.GetSpearData().poisonAmount, needle.GetSpearData().spearGradient));
        }
    }

    [Fact]
    public void A_needle_draws_with_bio_spear_art_and_hides_its_gradient_once_the_poison_is_gone()
    {
        var room = Host.NewRoom();
        var needle = Host.Needle(room, null, 0.5f);
        Host.Run(room, 1);
        var sprites = room.camera.spriteLeasers[needle].sprites;
        Assert.Equal(("BioSpear2", "BiospearGradient2"), (sprites[0].element.name, sprites[1].element.name));
        Assert.Equal(1f, sprites[1].alpha);
        // The tint is the needle colour blended halfway toward the default gradient colour.
        Assert.Equal(Color.Lerp(needle.color, new Color(0.62f, 0.36f, 0.82f, 1f), 0.5f), sprites[1].color);
        Assert.True(sprites[1].container.children.IndexOf(sprites[1]) > sprites[1].container.children.IndexOf(sprites[0]));
        needle.GetSpearData().poisonAmount = 0f;
        Host.Run(room, 1);
        // With no poison left, the gradient sprite stays but is fully transparent.
        Assert.Equal(0f, sprites[1].alpha);
    }
}
