/*
 * Describes the SpearSnail creature for the Fisobs library. It supplies the icon, costs, score and
 * sandbox unlock. It realizes the creature as an ordinary Snail with SnailAI and builds its
 * template from the Snail template. It also sets how it relates to other creatures. The
 * constructor also installs SpearSnailHooks, so building this object is what turns those hooks on.
 */
using System;
using System.Collections.Generic;

using Fisobs.Core;
using Fisobs.Creatures;
using Fisobs.Properties;
using Fisobs.Sandbox;

using UnityEngine;

using RewiredConsts;

using Action = Fisobs.Core.Action;
using Colors = UnityEngine.Color;
using Random = UnityEngine.Random;

namespace spearsnail;

public class SpearSnailCritob : Critob
{
    public static readonly MultiplayerUnlocks.SandboxUnlockID SpearSnailUnlock = new("SpearSnail", true);
    /// <summary>
    /// The type passed to the base constructor must already be registered, which CustomTemplates
    /// does when it loads.
    /// </summary>
    public SpearSnailCritob() : base(CustomTemplates.SpearSnail)
    {

        
        Icon = new SimpleIcon("Kill_Snail", Color.red);
        LoadedPerformanceCost = 40f;

        SandboxPerformanceCost = new SandboxPerformanceCost(0.5f, 0.2f);

        // Ties an 8-point configurable kill score to the sandbox unlock registered in
        // SandboxUnlockID.
        RegisterUnlock(KillScore.Configurable(8), SandboxUnlockID.SpearSnail);


        var hooks = new SpearSnailHooks();
        hooks.Apply();

    }
    
    
    public override int ExpeditionScore() => 8;

    public override Color DevtoolsMapColor(AbstractCreature acrit) => Color.red;
    public override string DevtoolsMapName(AbstractCreature acrit) => "SSn";

    /// <summary>
    /// Any of these names found in world files spawns this creature.
    /// </summary>
    public override IEnumerable<string> WorldFileAliases() => new[]
    {
        "spearsnail", "ssnail", "conesnail", "SpearSnail"
        // A list of aliases to replace this creature's name with in world files. Useful when renaming an existing creature.
    };

    /// <summary>
    /// Where the custom type is unavailable in arena, a plain Snail is used instead.
    /// </summary>
    public override CreatureTemplate.Type ArenaFallback() => CreatureTemplate.Type.Snail;

    // Realized creature fields:

    public override ArtificialIntelligence CreateRealizedAI(AbstractCreature acrit) => new SnailAI(acrit, acrit.world);
    /// <summary>
    /// The realized body is a vanilla Snail, so its shell colours and behaviour come from Snail
    /// code. Any difference comes from the hooks.
    /// </summary>
    public override Creature CreateRealizedCreature(AbstractCreature acrit) => new Snail(acrit, acrit.world);

    /// <summary>
    /// A HealthState gives the creature a numeric health value instead of a plain alive/dead state.
    /// </summary>
    public override CreatureState CreateState(AbstractCreature acrit) => new HealthState(acrit);

    public override CreatureTemplate CreateTemplate()
    {
        // The template starts from the Snail template under the new type and name, then the fields
        // below adjust it.
        var template = new CreatureFormula(CreatureTemplate.Type.Snail, CustomTemplates.SpearSnail, "SpearSnail").IntoTemplate();
        template.requireAImap = true;
        // With baking turned off, pathing data is taken from the Snail template instead of
        // computed for this type.
        template.preBakedPathingAncestor = StaticWorld.GetCreatureTemplate(CreatureTemplate.Type.Snail);
        template.doPreBakedPathing = false;
        template.grasps = 1;
        template.dangerousToPlayer = 0.1f;
       
        template.visualRadius = 3000f;
        template.hibernateOffScreen = false;
        template.doesNotUseDens = false;
        return template;
    }


    public override void EstablishRelationships()
    {
        Relationships r = new(Type);

        // Every template marked quantified gets a baseline: the snail is mildly uncomfortable
        // around it, and it weakly fears the snail.
        foreach (var item in StaticWorld.creatureTemplates)
        {

            if (item.quantified)
            {
                r.UncomfortableAround(item.type, 0.5f);
                r.FearedBy(item.type, 0.1f);
            }
        }
        // These predators may eat the snail; EelLizard has the stronger 0.6 weight.
        r.EatenBy(CreatureTemplate.Type.BigEel, 0.3f);
        r.EatenBy(CreatureTemplate.Type.Salamander, 0.3f);
        r.EatenBy(CreatureTemplate.Type.BlueLizard, 0.3f);
        r.EatenBy(CreatureTemplate.Type.DropBug, 0.3f);
        r.EatenBy(CreatureTemplate.Type.DaddyLongLegs, 0.3f);
        r.EatenBy(CreatureTemplate.Type.BrotherLongLegs, 0.3f);
        r.EatenBy(CreatureTemplate.Type.Vulture, 0.3f);
        r.EatenBy(CreatureTemplate.Type.KingVulture, 0.3f);
        r.EatenBy(MoreSlugcats.MoreSlugcatsEnums.CreatureTemplateType.MirosVulture, 0.3f);
        r.EatenBy(MoreSlugcats.MoreSlugcatsEnums.CreatureTemplateType.EelLizard, 0.6f);
        r.EatenBy(MoreSlugcats.MoreSlugcatsEnums.CreatureTemplateType.StowawayBug, 0.3f);
        r.EatenBy(MoreSlugcats.MoreSlugcatsEnums.CreatureTemplateType.TerrorLongLegs, 0.3f);
        r.EatenBy(MoreSlugcats.MoreSlugcatsEnums.CreatureTemplateType.ZoopLizard, 0.3f);

        // The snail keeps its distance, at full strength, from the same large predators and from
        // slugcats.
        r.UncomfortableAround(MoreSlugcats.MoreSlugcatsEnums.CreatureTemplateType.EelLizard, 1f);
        r.UncomfortableAround(CreatureTemplate.Type.KingVulture, 1f);
        r.UncomfortableAround(CreatureTemplate.Type.Salamander, 1f);
        r.UncomfortableAround(CreatureTemplate.Type.BlueLizard, 1f);
        r.UncomfortableAround(CreatureTemplate.Type.DropBug, 1f);
        r.UncomfortableAround(CreatureTemplate.Type.Vulture, 1f);
        r.UncomfortableAround(CreatureTemplate.Type.BigEel, 1f);
        r.UncomfortableAround(MoreSlugcats.MoreSlugcatsEnums.CreatureTemplateType.ZoopLizard, 1f);
        r.UncomfortableAround(MoreSlugcats.MoreSlugcatsEnums.CreatureTemplateType.MirosVulture, 1f);
        r.UncomfortableAround(CreatureTemplate.Type.Slugcat, 1f);
        // Plain snails and the snail ignore each other, and overseers are ignored.
        r.Ignores(CreatureTemplate.Type.Snail);
        r.Ignores(CreatureTemplate.Type.Overseer);
        r.IgnoredBy(CreatureTemplate.Type.Snail);
        // Long-legs types are the only ones the snail actively fears; scavengers are made
        // uncomfortable by it.
        r.Fears(CreatureTemplate.Type.BrotherLongLegs, 0.8f);
        r.Fears(MoreSlugcats.MoreSlugcatsEnums.CreatureTemplateType.HunterDaddy, 1f);
        r.MakesUncomfortable(CreatureTemplate.Type.Scavenger, 1f);
    }
}
