// Stand-in for MonoMod's generated On.* hooks on Rain World (plus the IL and RewiredConsts namespaces the mod imports).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;
using RWCustom;

// Runs the hooks added to a stand-in method around its own body, the one added last outermost, each handed the next as orig.
public sealed class Hook<TOrig, THook>(TOrig body) where TOrig : Delegate where THook : Delegate
{
    readonly List<THook> hooks = new();
    public TOrig Invoke = body;
    public void Add(THook hook) { hooks.Add(hook); Chain(); }
    public void Remove(THook hook) { hooks.Remove(hook); Chain(); }
    void Chain()
    {
        Invoke = body;
        foreach (var hook in hooks)
        {
            var args = typeof(TOrig).GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            Invoke = Expression.Lambda<TOrig>(Expression.Invoke(Expression.Constant(hook), args.Prepend<Expression>(Expression.Constant(Invoke))), args).Compile();
        }
    }
}

namespace On
{
    public static class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self); public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
        public static event hook_OnModsInit OnModsInit { add => _OnModsInit.Add(value); remove => _OnModsInit.Remove(value); }
        internal static readonly Hook<orig_OnModsInit, hook_OnModsInit> _OnModsInit = new(self => { });
        public delegate void orig_UnloadResources(global::RainWorld self); public delegate void hook_UnloadResources(orig_UnloadResources orig, global::RainWorld self);
        public static event hook_UnloadResources UnloadResources { add => _UnloadResources.Add(value); remove => _UnloadResources.Remove(value); }
        internal static readonly Hook<orig_UnloadResources, hook_UnloadResources> _UnloadResources = new(self => { });
        public delegate void orig_OnModsDisabled(global::RainWorld self, ModManager.Mod[] newlyDisabledMods); public delegate void hook_OnModsDisabled(orig_OnModsDisabled orig, global::RainWorld self, ModManager.Mod[] newlyDisabledMods);
        public static event hook_OnModsDisabled OnModsDisabled { add => _OnModsDisabled.Add(value); remove => _OnModsDisabled.Remove(value); }
        internal static readonly Hook<orig_OnModsDisabled, hook_OnModsDisabled> _OnModsDisabled = new((self, mods) => { });
    }

    public static class AbstractCreature
    {
        public delegate void orig_ctor(global::AbstractCreature self, global::World world, CreatureTemplate creatureTemplate, global::Creature realizedCreature, WorldCoordinate pos, EntityID ID); public delegate void hook_ctor(orig_ctor orig, global::AbstractCreature self, global::World world, CreatureTemplate creatureTemplate, global::Creature realizedCreature, WorldCoordinate pos, EntityID ID);
        public static event hook_ctor ctor { add => _ctor.Add(value); remove => _ctor.Remove(value); }
        internal static readonly Hook<orig_ctor, hook_ctor> _ctor = new((self, world, template, creature, pos, id) => self.OwnCtor(template));
        public delegate void orig_Realize(global::AbstractCreature self); public delegate void hook_Realize(orig_Realize orig, global::AbstractCreature self);
        public static event hook_Realize Realize { add => _Realize.Add(value); remove => _Realize.Remove(value); }
        internal static readonly Hook<orig_Realize, hook_Realize> _Realize = new(self => self.OwnRealize());
    }

    public static class Spear
    {
        public delegate void orig_LodgeInCreature(global::Spear self, SharedPhysics.CollisionResult result, bool eu); public delegate void hook_LodgeInCreature(orig_LodgeInCreature orig, global::Spear self, SharedPhysics.CollisionResult result, bool eu);
        public static event hook_LodgeInCreature LodgeInCreature { add => _LodgeInCreature.Add(value); remove => _LodgeInCreature.Remove(value); }
        internal static readonly Hook<orig_LodgeInCreature, hook_LodgeInCreature> _LodgeInCreature = new((self, result, eu) => self.OwnLodgeInCreature(result));
        public delegate void orig_InitiateSprites(global::Spear self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam); public delegate void hook_InitiateSprites(orig_InitiateSprites orig, global::Spear self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam);
        public static event hook_InitiateSprites InitiateSprites { add => _InitiateSprites.Add(value); remove => _InitiateSprites.Remove(value); }
        internal static readonly Hook<orig_InitiateSprites, hook_InitiateSprites> _InitiateSprites = new((self, sLeaser, rCam) => self.OwnInitiateSprites(sLeaser, rCam));
        public delegate void orig_DrawSprites(global::Spear self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos); public delegate void hook_DrawSprites(orig_DrawSprites orig, global::Spear self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos);
        public static event hook_DrawSprites DrawSprites { add => _DrawSprites.Add(value); remove => _DrawSprites.Remove(value); }
        internal static readonly Hook<orig_DrawSprites, hook_DrawSprites> _DrawSprites = new((self, sLeaser, rCam, timeStacker, camPos) => self.OwnDrawSprites(sLeaser, camPos));
        public delegate void orig_Update(global::Spear self, bool eu); public delegate void hook_Update(orig_Update orig, global::Spear self, bool eu);
        public static event hook_Update Update { add => _Update.Add(value); remove => _Update.Remove(value); }
        internal static readonly Hook<orig_Update, hook_Update> _Update = new((self, eu) => self.OwnUpdate(eu));
    }

    public static class Snail
    {
        public delegate void orig_ctor(global::Snail self, global::AbstractCreature abstractCreature, global::World world); public delegate void hook_ctor(orig_ctor orig, global::Snail self, global::AbstractCreature abstractCreature, global::World world);
        public static event hook_ctor ctor { add => _ctor.Add(value); remove => _ctor.Remove(value); }
        internal static readonly Hook<orig_ctor, hook_ctor> _ctor = new((self, abstractCreature, world) => self.OwnCtor());
        public delegate void orig_Update(global::Snail self, bool eu); public delegate void hook_Update(orig_Update orig, global::Snail self, bool eu);
        public static event hook_Update Update { add => _Update.Add(value); remove => _Update.Remove(value); }
        internal static readonly Hook<orig_Update, hook_Update> _Update = new((self, eu) => self.OwnUpdate(eu));
        public delegate void orig_Act(global::Snail self); public delegate void hook_Act(orig_Act orig, global::Snail self);
        public static event hook_Act Act { add => _Act.Add(value); remove => _Act.Remove(value); }
        /// <summary>
        /// Act's own body is empty in this stub, so orig does nothing, while the game's Snail.Act
        /// moves the snail.
        /// </summary>
        internal static readonly Hook<orig_Act, hook_Act> _Act = new(self => { });
        public delegate void orig_Die(global::Snail self); public delegate void hook_Die(orig_Die orig, global::Snail self);
        public static event hook_Die Die { add => _Die.Add(value); remove => _Die.Remove(value); }
        internal static readonly Hook<orig_Die, hook_Die> _Die = new(self => self.OwnDie());
        public delegate void orig_PlaceInRoom(global::Snail self, Room placeRoom); public delegate void hook_PlaceInRoom(orig_PlaceInRoom orig, global::Snail self, Room placeRoom);
        public static event hook_PlaceInRoom PlaceInRoom { add => _PlaceInRoom.Add(value); remove => _PlaceInRoom.Remove(value); }
        internal static readonly Hook<orig_PlaceInRoom, hook_PlaceInRoom> _PlaceInRoom = new((self, placeRoom) => self.OwnPlaceInRoom(placeRoom));
        public delegate void orig_TerrainImpact(global::Snail self, int chunk, IntVector2 direction, float speed, bool firstContact); public delegate void hook_TerrainImpact(orig_TerrainImpact orig, global::Snail self, int chunk, IntVector2 direction, float speed, bool firstContact);
        public static event hook_TerrainImpact TerrainImpact { add => _TerrainImpact.Add(value); remove => _TerrainImpact.Remove(value); }
        internal static readonly Hook<orig_TerrainImpact, hook_TerrainImpact> _TerrainImpact = new((self, chunk, direction, speed, firstContact) => self.OwnTerrainImpact(chunk, firstContact));
        public delegate void orig_Click(global::Snail self); public delegate void hook_Click(orig_Click orig, global::Snail self);
        public static event hook_Click Click { add => _Click.Add(value); remove => _Click.Remove(value); }
        internal static readonly Hook<orig_Click, hook_Click> _Click = new(self => self.OwnClick());
        public delegate void orig_MiniClick(global::Snail self); public delegate void hook_MiniClick(orig_MiniClick orig, global::Snail self);
        public static event hook_MiniClick MiniClick { add => _MiniClick.Add(value); remove => _MiniClick.Remove(value); }
        internal static readonly Hook<orig_MiniClick, hook_MiniClick> _MiniClick = new(self => self.OwnMiniClick());
    }

    public static class SnailAI
    {
        public delegate float orig_CreatureUnease(global::SnailAI self, global::AbstractCreature crit); public delegate float hook_CreatureUnease(orig_CreatureUnease orig, global::SnailAI self, global::AbstractCreature crit);
        public static event hook_CreatureUnease CreatureUnease { add => _CreatureUnease.Add(value); remove => _CreatureUnease.Remove(value); }
        internal static readonly Hook<orig_CreatureUnease, hook_CreatureUnease> _CreatureUnease = new((self, crit) => self.OwnCreatureUnease(crit));
        public delegate float orig_TileIdleScore(global::SnailAI self, WorldCoordinate pos); public delegate float hook_TileIdleScore(orig_TileIdleScore orig, global::SnailAI self, WorldCoordinate pos);
        public static event hook_TileIdleScore TileIdleScore { add => _TileIdleScore.Add(value); remove => _TileIdleScore.Remove(value); }
        /// <summary>
        /// The tile score is always 0 in this stub, while the game's SnailAI scores each tile it is
        /// asked about.
        /// </summary>
        internal static readonly Hook<orig_TileIdleScore, hook_TileIdleScore> _TileIdleScore = new((self, pos) => 0f);
    }

    public static class SnailGraphics
    {
        public delegate void orig_InitiateSprites(global::SnailGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam); public delegate void hook_InitiateSprites(orig_InitiateSprites orig, global::SnailGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam);
        public static event hook_InitiateSprites InitiateSprites { add => _InitiateSprites.Add(value); remove => _InitiateSprites.Remove(value); }
        internal static readonly Hook<orig_InitiateSprites, hook_InitiateSprites> _InitiateSprites = new((self, sLeaser, rCam) => self.OwnInitiateSprites(sLeaser, rCam));
        public delegate void orig_DrawSprites(global::SnailGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos); public delegate void hook_DrawSprites(orig_DrawSprites orig, global::SnailGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos);
        public static event hook_DrawSprites DrawSprites { add => _DrawSprites.Add(value); remove => _DrawSprites.Remove(value); }
        /// <summary>
        /// Drawing does nothing in this stub, so the snail's sprites keep the values they were
        /// created with, while the game's SnailGraphics places and colours them each frame.
        /// </summary>
        internal static readonly Hook<orig_DrawSprites, hook_DrawSprites> _DrawSprites = new((self, sLeaser, rCam, timeStacker, camPos) => { });
        public delegate void orig_AddToContainer(global::SnailGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContainer); public delegate void hook_AddToContainer(orig_AddToContainer orig, global::SnailGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContainer);
        public static event hook_AddToContainer AddToContainer { add => _AddToContainer.Add(value); remove => _AddToContainer.Remove(value); }
        internal static readonly Hook<orig_AddToContainer, hook_AddToContainer> _AddToContainer = new((self, sLeaser, rCam, newContainer) => RoomCamera.AddSprites(sLeaser, rCam, newContainer));
    }
}

namespace IL { public static class HooksGoHere { } }             // MonoMod's IL hooks: the mod imports the namespace and uses none.
namespace RewiredConsts { public static class InputActions { } }  // Rewired's input constants: imported, unused.
