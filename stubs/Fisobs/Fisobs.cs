// Small working replacement for Fisobs, the Rain World library that adds creatures to the game: written from what SpearSnailCritob calls.
using System.Collections.Generic;
using Fisobs.Creatures;
using Fisobs.Sandbox;
using UnityEngine;

namespace Fisobs.Core
{
    public abstract class Icon { }
    public class SimpleIcon(string spriteName, Color spriteColor) : Icon { public string spriteName = spriteName; public Color spriteColor = spriteColor; }
    public sealed class Action { } // SnailCritob.cs aliases this name and uses nothing in it

    public static class Content
    {
        static readonly Dictionary<CreatureTemplate.Type, Critob> critobs = new();

        // Realized creatures, their AI and their state come from the critob that registered their type; other types keep the game's own.
        static Content()
        {
            On.AbstractCreature.ctor += (orig, self, world, template, creature, pos, id) =>
            {
                orig(self, world, template, creature, pos, id);
                if (critobs.TryGetValue(template.type, out var critob)) self.state = critob.CreateState(self);
            };
            On.AbstractCreature.Realize += (orig, self) =>
            {
                if (!critobs.TryGetValue(self.creatureTemplate.type, out var critob)) { orig(self); return; }
                self.realizedObject = critob.CreateRealizedCreature(self);
                self.realizedAI = critob.CreateRealizedAI(self);
            };
        }

        public static void Register(params Critob[] content)
        {
            foreach (var critob in content)
            {
                critobs[critob.Type] = critob;
                StaticWorld.creatureTemplates.Add(critob.CreateTemplate());
                critob.EstablishRelationships();
                foreach (var unlock in critob.unlocks) MultiplayerUnlocks.CreatureUnlockList.Add(unlock.type);
            }
        }
    }
}

namespace Fisobs.Creatures
{
    using Fisobs.Core;

    // What a mod writes to add a creature. The values for game screens that the stand-in lacks are kept here and shown nowhere.
    public abstract class Critob(CreatureTemplate.Type type)
    {
        public readonly CreatureTemplate.Type Type = type;
        public Icon Icon;
        public float LoadedPerformanceCost;
        public SandboxPerformanceCost SandboxPerformanceCost;
        internal readonly List<(KillScore killScore, MultiplayerUnlocks.SandboxUnlockID type)> unlocks = new();

        public void RegisterUnlock(KillScore killScore, MultiplayerUnlocks.SandboxUnlockID type) => unlocks.Add((killScore, type));
        public abstract int ExpeditionScore();
        public abstract Color DevtoolsMapColor(AbstractCreature acrit);
        public abstract string DevtoolsMapName(AbstractCreature acrit);
        public abstract IEnumerable<string> WorldFileAliases();
        public abstract CreatureTemplate.Type ArenaFallback();
        public abstract ArtificialIntelligence CreateRealizedAI(AbstractCreature acrit);
        public abstract Creature CreateRealizedCreature(AbstractCreature acrit);
        public abstract CreatureState CreateState(AbstractCreature acrit);
        public abstract CreatureTemplate CreateTemplate();
        public abstract void EstablishRelationships();
    }

    // A copy of the ancestor's template under the new type and name.
    public class CreatureFormula(CreatureTemplate.Type ancestor, CreatureTemplate.Type type, string name)
    {
        public CreatureTemplate IntoTemplate()
        {
            var template = StaticWorld.GetCreatureTemplate(ancestor).Clone();
            (template.type, template.name, template.ancestor) = (type, name, StaticWorld.GetCreatureTemplate(ancestor));
            return template;
        }
    }

    // Sets relationships in the templates that hold them: this type's toward another, or another's toward this type.
    public class Relationships(CreatureTemplate.Type type)
    {
        static void Set(CreatureTemplate.Type from, CreatureTemplate.Type to, CreatureTemplate.Relationship.Type kind, float intensity)
            => StaticWorld.GetCreatureTemplate(from).relationships[to] = new(kind, intensity);

        public void UncomfortableAround(CreatureTemplate.Type other, float intensity) => Set(type, other, CreatureTemplate.Relationship.Type.Uncomfortable, intensity);
        public void Fears(CreatureTemplate.Type other, float intensity) => Set(type, other, CreatureTemplate.Relationship.Type.Afraid, intensity);
        public void Ignores(CreatureTemplate.Type other) => Set(type, other, CreatureTemplate.Relationship.Type.Ignores, 0f);
        public void FearedBy(CreatureTemplate.Type other, float intensity) => Set(other, type, CreatureTemplate.Relationship.Type.Afraid, intensity);
        public void EatenBy(CreatureTemplate.Type other, float intensity) => Set(other, type, CreatureTemplate.Relationship.Type.Eats, intensity);
        public void IgnoredBy(CreatureTemplate.Type other) => Set(other, type, CreatureTemplate.Relationship.Type.Ignores, 0f);
        public void MakesUncomfortable(CreatureTemplate.Type other, float intensity) => Set(other, type, CreatureTemplate.Relationship.Type.Uncomfortable, intensity);
    }
}

namespace Fisobs.Sandbox
{
    public readonly record struct KillScore(int Value) { public static KillScore Configurable(int value) => new(value); }
    public readonly record struct SandboxPerformanceCost(float Linear, float Exponential);
}

namespace Fisobs.Properties { public abstract class ItemProperties { } } // imported by SnailCritob.cs; it adds no items
