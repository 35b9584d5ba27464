// Stand-in for Rain World's extensible enums, creature templates, unlocks, mod manager and the RainWorld object that runs mod hooks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExtEnum<T> where T : ExtEnum<T>
{
    public static readonly List<string> values = new();
    public readonly string value;
    /// <summary>
    /// Registered values get no index here, unlike the game's ExtEnum, which numbers each value as
    /// it is registered.
    /// </summary>
    public ExtEnum(string value, bool register = false) { this.value = value; if (register && !values.Contains(value)) values.Add(value); }
    public void Unregister() => values.Remove(value);
    public override string ToString() => value;
    public override bool Equals(object obj) => obj is ExtEnum<T> e && e.value == value;
    public override int GetHashCode() => value.GetHashCode();
    public static bool operator ==(ExtEnum<T> a, ExtEnum<T> b) => a?.value == b?.value;
    public static bool operator !=(ExtEnum<T> a, ExtEnum<T> b) => !(a == b);
}

public class SoundID(string value, bool register = false) : ExtEnum<SoundID>(value, register);

public class SlugcatStats { public class Name(string value, bool register = false) : ExtEnum<Name>(value, register); }

public class CreatureTemplate(CreatureTemplate.Type type)
{
    public class Type(string value, bool register = false) : ExtEnum<Type>(value, register)
    {
        public static readonly Type Snail = new("Snail", true), BigEel = new("BigEel", true), Salamander = new("Salamander", true),
            BlueLizard = new("BlueLizard", true), DropBug = new("DropBug", true), DaddyLongLegs = new("DaddyLongLegs", true),
            BrotherLongLegs = new("BrotherLongLegs", true), Vulture = new("Vulture", true), KingVulture = new("KingVulture", true),
            Overseer = new("Overseer", true), Slugcat = new("Slugcat", true), Scavenger = new("Scavenger", true);
    }

    /// <summary>
    /// Relationship kinds here are a plain enum of four; the game's is an extensible enum with
    /// more, such as Attacks and StayOutOfWay.
    /// </summary>
    public record struct Relationship(Relationship.Type type, float intensity) { public enum Type { Ignores, Eats, Uncomfortable, Afraid } }

    public Type type = type;
    public string name = type.value;
    public CreatureTemplate ancestor, preBakedPathingAncestor;
    public bool quantified, requireAImap, doPreBakedPathing, hibernateOffScreen, doesNotUseDens;
    public int grasps;
    public float baseDamageResistance = 1f, dangerousToPlayer, visualRadius;
    public Dictionary<Type, Relationship> relationships = new();

    public Relationship CreatureRelationship(Type other) => relationships.GetValueOrDefault(other);
    public CreatureTemplate Clone() { var copy = (CreatureTemplate)MemberwiseClone(); copy.relationships = new(relationships); return copy; }
}

public static class StaticWorld
{
    public static List<CreatureTemplate> creatureTemplates = new[]
    {
        CreatureTemplate.Type.Snail, CreatureTemplate.Type.BigEel, CreatureTemplate.Type.Salamander, CreatureTemplate.Type.BlueLizard,
        CreatureTemplate.Type.DropBug, CreatureTemplate.Type.DaddyLongLegs, CreatureTemplate.Type.BrotherLongLegs, CreatureTemplate.Type.Vulture,
        CreatureTemplate.Type.KingVulture, CreatureTemplate.Type.Overseer, CreatureTemplate.Type.Slugcat, CreatureTemplate.Type.Scavenger,
        MoreSlugcats.MoreSlugcatsEnums.CreatureTemplateType.MirosVulture, MoreSlugcats.MoreSlugcatsEnums.CreatureTemplateType.EelLizard,
        MoreSlugcats.MoreSlugcatsEnums.CreatureTemplateType.StowawayBug, MoreSlugcats.MoreSlugcatsEnums.CreatureTemplateType.TerrorLongLegs,
        MoreSlugcats.MoreSlugcatsEnums.CreatureTemplateType.ZoopLizard, MoreSlugcats.MoreSlugcatsEnums.CreatureTemplateType.HunterDaddy,
    }.Select(t => new CreatureTemplate(t)).ToList();

    /// <summary>
    /// Searches by value and gives null for an unlisted type, where the game reads
    /// creatureTemplates at the type's index.
    /// </summary>
    public static CreatureTemplate GetCreatureTemplate(CreatureTemplate.Type type) => creatureTemplates.Find(t => t.type == type);
}

public static class MultiplayerUnlocks
{
    public class SandboxUnlockID(string value, bool register = false) : ExtEnum<SandboxUnlockID>(value, register);
    public static List<SandboxUnlockID> CreatureUnlockList = new();
}

namespace MoreSlugcats
{
    public static class MoreSlugcatsEnums
    {
        public static class CreatureTemplateType
        {
            public static readonly CreatureTemplate.Type MirosVulture = new("MirosVulture", true), EelLizard = new("EelLizard", true),
                StowawayBug = new("StowawayBug", true), TerrorLongLegs = new("TerrorLongLegs", true), ZoopLizard = new("ZoopLizard", true),
                HunterDaddy = new("HunterDaddy", true);
        }
        public static class MSCSoundID { public static readonly SoundID SM_Spear_Grab = new("SM_Spear_Grab", true), SM_Spear_Pull = new("SM_Spear_Pull", true); }
        public static class SlugcatStatsName { public static readonly SlugcatStats.Name Sofanthiel = new("Sofanthiel", true); }
    }
}

public static class ModManager
{
    public static bool MSC;
    public class Mod { public string id; }
}

// The game object whose methods call the mods' hooks; its own bodies load and unload nothing in the stand-in.
public class RainWorld
{
    public void OnModsInit() => On.RainWorld._OnModsInit.Invoke(this);
    public void UnloadResources() => On.RainWorld._UnloadResources.Invoke(this);
    public void OnModsDisabled(ModManager.Mod[] newlyDisabledMods) => On.RainWorld._OnModsDisabled.Invoke(this, newlyDisabledMods);
}

namespace RWCustom
{
    public struct IntVector2(int x, int y) { public int x = x, y = y; }

    public static class Custom
    {
        // Degrees clockwise from straight up, and back.
        public static float VecToDeg(Vector2 v) => MathF.Atan2(v.x, v.y) * 180f / MathF.PI;
        public static Vector2 DegToVec(float deg) => new(MathF.Sin(deg * MathF.PI / 180f), MathF.Cos(deg * MathF.PI / 180f));
        public static Vector2 DirVec(Vector2 a, Vector2 b) => (b - a).normalized;
    }
}
