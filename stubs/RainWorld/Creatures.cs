// Stand-in for Rain World's objects and creatures: the Snail with its AI and graphics, and spears. No physics beyond a thrown weapon's flight.
using System;
using System.Linq;
using UnityEngine;
using RWCustom;

public class AbstractPhysicalObject(World world, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID)
{
    public World world = world;
    public PhysicalObject realizedObject = realizedObject;
    public WorldCoordinate pos = pos;
    public virtual void Realize() { }
    public void RealizeInRoom() { Realize(); realizedObject.PlaceInRoom(world.GetAbstractRoom(pos).realizedRoom); }
}

public class AbstractSpear(World world, Spear realizedObject, WorldCoordinate pos, EntityID ID, bool explosive) : AbstractPhysicalObject(world, realizedObject, pos, ID)
{
    public bool explosive = explosive;
    public override void Realize() => realizedObject ??= new Spear(this, world);
}

public class AbstractCreature : AbstractPhysicalObject
{
    public CreatureTemplate creatureTemplate;
    public CreatureState state;
    public ArtificialIntelligence realizedAI;
    public Creature realizedCreature => realizedObject as Creature;

    public AbstractCreature(World world, CreatureTemplate creatureTemplate, Creature realizedCreature, WorldCoordinate pos, EntityID ID) : base(world, realizedCreature, pos, ID)
        => On.AbstractCreature._ctor.Invoke(this, world, creatureTemplate, realizedCreature, pos, ID);
    /// <summary>
    /// Gives every creature type a HealthState, while the game picks the state class by the
    /// creature's type.
    /// </summary>
    internal void OwnCtor(CreatureTemplate template) { creatureTemplate = template; state = new HealthState(this); }

    public override void Realize() => On.AbstractCreature._Realize.Invoke(this);
    /// <summary>
    /// Builds a Snail for the Snail type and a plain Creature for any other type, where the game
    /// builds each type's own class; only a Snail gets an AI here.
    /// </summary>
    internal void OwnRealize()
    {
        realizedObject = creatureTemplate.type == CreatureTemplate.Type.Snail ? new Snail(this, world) : new Creature(this, world);
        realizedAI = realizedObject is Snail ? new SnailAI(this, world) : null;
    }
}

public class CreatureState(AbstractCreature creature);
public class HealthState(AbstractCreature creature) : CreatureState(creature) { public float health = 1f; }

public class BodyChunk(PhysicalObject owner, float rad, float mass)
{
    public PhysicalObject owner = owner;
    public Vector2 pos, lastPos, vel;
    public float rad = rad, mass = mass;
    public Vector2 Rotation = new(0f, 1f); // the way the chunk faces: up, as nothing in the stand-in turns it
}

public class PhysicalObject(AbstractPhysicalObject abstractPhysicalObject) : UpdatableAndDeletable
{
    public AbstractPhysicalObject abstractPhysicalObject = abstractPhysicalObject;
    public BodyChunk[] bodyChunks;
    public GraphicsModule graphicsModule;
    public bool evenUpdate;
    public BodyChunk firstChunk => bodyChunks[0];
    public float TotalMass => bodyChunks.Sum(c => c.mass);
    public virtual void InitiateGraphicsModule() { }
    public override void Update(bool eu) => evenUpdate = eu;
    public virtual void PlaceInRoom(Room placeRoom)
    {
        placeRoom.AddObject(this);
        foreach (var c in bodyChunks) c.pos = c.lastPos = new(abstractPhysicalObject.pos.x * 20f + 10f, abstractPhysicalObject.pos.y * 20f + 10f);
    }
}

public class Creature : PhysicalObject
{
    public AbstractCreature abstractCreature;
    public Grasp[] grasps;
    public bool dead;
    public int stun, mainBodyChunkIndex;

    public Creature(AbstractCreature abstractCreature, World world) : base(abstractCreature)
    {
        this.abstractCreature = abstractCreature;
        grasps = new Grasp[Template.grasps];
        bodyChunks = [new BodyChunk(this, 10f, 1f)];
    }

    public CreatureTemplate Template => abstractCreature.creatureTemplate;
    public CreatureState State => abstractCreature.state;
    public BodyChunk mainBodyChunk => bodyChunks[mainBodyChunkIndex];
    public Vector2 DangerPos => mainBodyChunk.pos;
    public virtual void Die() => dead = true;
    public void Stun(int st) => stun = Math.Max(stun, st);
    public void ReleaseGrasp(int grasp) => grasps[grasp]?.Release();
    public override void Update(bool eu) { base.Update(eu); if (stun > 0) stun--; }

    /// <summary>
    /// Takes the grasp and returns true without weighing shareability, dominance or other
    /// creatures' grasps on the object, all of which the game's Grab takes into account.
    /// </summary>
    public bool Grab(PhysicalObject obj, int graspUsed, int chunkGrabbed, Grasp.Shareability shareability, float dominance, bool overrideEquallyDominant, bool pacifying)
    {
        grasps[graspUsed] = new Grasp(this, obj, graspUsed, obj.bodyChunks[chunkGrabbed]);
        return true;
    }

    public class Grasp(Creature grabber, PhysicalObject grabbed, int graspUsed, BodyChunk grabbedChunk)
    {
        public enum Shareability { CanNotShare }
        public PhysicalObject grabbed = grabbed;
        public BodyChunk grabbedChunk = grabbedChunk;
        public void Release() => grabber.grasps[graspUsed] = null;
    }
}

public class Snail : Creature
{
    public Color[] shellColor;
    public float size, clickCounter;
    public Vector2? suckPoint;
    public bool triggered, bloated, justClicked;
    public int triggerTicker;
    public SnailAI AI => abstractCreature.realizedAI as SnailAI;

    public Snail(AbstractCreature abstractCreature, World world) : base(abstractCreature, world) => On.Snail._ctor.Invoke(this, abstractCreature, world);
    internal void OwnCtor()
    {
        bodyChunks = [new BodyChunk(this, 8f, 0.3f), new BodyChunk(this, 7f, 0.2f)];
        shellColor = [new Color(0.85f, 0.65f, 0.3f, 1f), new Color(0.35f, 0.2f, 0.15f, 1f)];
        size = 1f;
    }

    public override void InitiateGraphicsModule() => graphicsModule ??= new SnailGraphics(this);

    public override void PlaceInRoom(Room placeRoom) => On.Snail._PlaceInRoom.Invoke(this, placeRoom);
    internal void OwnPlaceInRoom(Room placeRoom) { base.PlaceInRoom(placeRoom); suckPoint = firstChunk.pos; } // clings where it is placed

    public override void Update(bool eu) => On.Snail._Update.Invoke(this, eu);
    /// <summary>
    /// Runs no movement or physics, so the chunks stay where they were placed unless other code
    /// moves them, unlike the game's snail, which moves and falls.
    /// </summary>
    internal void OwnUpdate(bool eu)
    {
        base.Update(eu);
        justClicked = false;
        if (dead) return;
        AI.Update();
        graphicsModule?.Update();
        Act();
        if (!AI.move) MiniClick();
    }

    public void Act() => On.Snail._Act.Invoke(this);
    public override void Die() => On.Snail._Die.Invoke(this);
    internal void OwnDie() => base.Die();
    public void TerrainImpact(int chunk, IntVector2 direction, float speed, bool firstContact) => On.Snail._TerrainImpact.Invoke(this, chunk, direction, speed, firstContact);
    internal void OwnTerrainImpact(int chunk, bool firstContact) { if (firstContact) suckPoint = bodyChunks[chunk].pos; } // sticks where it lands
    public void Click() => On.Snail._Click.Invoke(this);
    internal void OwnClick() { clickCounter = 0f; justClicked = true; }
    public void MiniClick() => On.Snail._MiniClick.Invoke(this);
    internal void OwnMiniClick() { if ((clickCounter += 0.1f) >= 1f) Click(); } // a frightened snail builds up to a click
}

public class ArtificialIntelligence(AbstractCreature creature, World world) { public AbstractCreature creature = creature; }

public class SnailAI(AbstractCreature creature, World world) : ArtificialIntelligence(creature, world)
{
    public Tracker tracker = new();
    public bool move = true;
    public float scared;
    public Snail snail => creature.realizedCreature as Snail;

    public float CreatureUnease(AbstractCreature crit) => On.SnailAI._CreatureUnease.Invoke(this, crit);
    internal float OwnCreatureUnease(AbstractCreature crit)
    {
        var r = snail.Template.CreatureRelationship(crit.creatureTemplate.type);
        return r.type is CreatureTemplate.Relationship.Type.Uncomfortable or CreatureTemplate.Relationship.Type.Afraid ? r.intensity : 0f;
    }

    public float TileIdleScore(WorldCoordinate pos) => On.SnailAI._TileIdleScore.Invoke(this, pos);

    // Tracks every other living creature in the room; the highest unease among them frightens the snail, and it stops moving.
    public void Update()
    {
        // Every creature in the room's update list counts as tracked, seen or not, unlike the
        // game's tracker, which learns of creatures through the AI's senses.
        tracker.creatures = snail.room.updateList.OfType<Creature>().Where(c => c != snail && !c.dead).Select(c => new Tracker.CreatureRepresentation(c.abstractCreature)).ToList();
        scared = tracker.creatures.Select(c => CreatureUnease(c.representedCreature)).DefaultIfEmpty(0f).Max();
        move = scared <= 0f;
    }
}

public class Tracker
{
    internal System.Collections.Generic.List<CreatureRepresentation> creatures = new();
    public int CreaturesCount => creatures.Count;
    public CreatureRepresentation GetRep(int index) => creatures[index];
    public class CreatureRepresentation(AbstractCreature representedCreature) { public AbstractCreature representedCreature = representedCreature; }
}

public class BodyPart { public Vector2 pos; }

public abstract class GraphicsModule(PhysicalObject owner) : IDrawable
{
    public PhysicalObject owner = owner;
    public virtual void Update() { }
    public abstract void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam);
    public abstract void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos);
}

public class SnailGraphics(PhysicalObject ow) : GraphicsModule(ow)
{
    public BodyPart tail = new();
    public Snail snail => owner as Snail;
    public override void Update() => tail.pos = snail.bodyChunks[1].pos; // the tail follows the rear chunk

    public override void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam) => On.SnailGraphics._InitiateSprites.Invoke(this, sLeaser, rCam);
    internal void OwnInitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
    {
        sLeaser.sprites = Enumerable.Range(0, 9).Select(_ => new FSprite("Futile_White", true)).ToArray(); // 6 and 7 are the shell
        AddToContainer(sLeaser, rCam, null);
    }
    public override void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) => On.SnailGraphics._DrawSprites.Invoke(this, sLeaser, rCam, timeStacker, camPos);
    public void AddToContainer(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContainer) => On.SnailGraphics._AddToContainer.Invoke(this, sLeaser, rCam, newContainer);
}

public class Weapon(AbstractPhysicalObject abstractPhysicalObject) : PhysicalObject(abstractPhysicalObject)
{
    public enum Mode { Free, Thrown, StuckInCreature }
    public Mode mode;
    public Creature thrownBy;
    public Vector2 rotation;
    public Vector2? setRotation;

    public void Thrown(Creature thrownBy, Vector2 thrownPos, Vector2? firstFrameTraceFromPos, IntVector2 throwDir, float frc, bool eu)
    {
        (this.thrownBy, mode, firstChunk.pos) = (thrownBy, Mode.Thrown, thrownPos);
        firstChunk.vel = new Vector2(throwDir.x, throwDir.y) * (40f * frc);
    }
}

public class Spear : Weapon, IDrawable
{
    public bool IsNeedle, bugSpear, spearmasterNeedle_hasConnection;
    public int spearmasterNeedleType, spearmasterNeedle_fadecounter, spearmasterNeedle_fadecounter_max = 400;
    public Color color = new(1f, 1f, 1f, 1f);
    public BodyChunk stuckInChunk;

    public Spear(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject) => bodyChunks = [new BodyChunk(this, 5f, 0.07f)];

    public void Spear_makeNeedle(int type, bool active)
    {
        (IsNeedle, spearmasterNeedleType, spearmasterNeedle_hasConnection) = (true, type, active);
        spearmasterNeedle_fadecounter = spearmasterNeedle_fadecounter_max;
    }

    public override void Update(bool eu) => On.Spear._Update.Invoke(this, eu);
    // Flies by its velocity while thrown, and lodges in the first chunk it reaches of a creature other than its thrower.
    internal void OwnUpdate(bool eu)
    {
        base.Update(eu);
        firstChunk.lastPos = firstChunk.pos;
        // Only the thrown flight is modelled, with no gravity, terrain or damage as the game's
        // spear has; a free spear stays still, and so does a lodged one rather than following its
        // chunk.
        for (int step = 0; step < 10 && mode == Mode.Thrown; step++)
        {
            firstChunk.pos += firstChunk.vel * 0.1f;
            var hit = room.updateList.OfType<Creature>().Where(c => c != thrownBy).SelectMany(c => c.bodyChunks).FirstOrDefault(c => (c.pos - firstChunk.pos).magnitude < c.rad + firstChunk.rad);
            if (hit != null) LodgeInCreature(new(hit.owner, hit), eu);
        }
    }

    public void LodgeInCreature(SharedPhysics.CollisionResult result, bool eu) => On.Spear._LodgeInCreature.Invoke(this, result, eu);
    internal void OwnLodgeInCreature(SharedPhysics.CollisionResult result) => (stuckInChunk, mode) = (result.chunk, Mode.StuckInCreature);

    public void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam) => On.Spear._InitiateSprites.Invoke(this, sLeaser, rCam);
    internal void OwnInitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam) { sLeaser.sprites = [new FSprite("Futile_White", true)]; AddToContainer(sLeaser, rCam, null); }
    public void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) => On.Spear._DrawSprites.Invoke(this, sLeaser, rCam, timeStacker, camPos);
    /// <summary>
    /// Ignores timeStacker and rotation and draws at the current position, where the game's spear
    /// interpolates between its last and current positions and turns its sprite.
    /// </summary>
    internal void OwnDrawSprites(RoomCamera.SpriteLeaser sLeaser, Vector2 camPos)
    {
        (sLeaser.sprites[0].x, sLeaser.sprites[0].y, sLeaser.sprites[0].color) = (firstChunk.pos.x - camPos.x, firstChunk.pos.y - camPos.y, color);
    }
    public void AddToContainer(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContainer) => RoomCamera.AddSprites(sLeaser, rCam, newContainer ?? rCam.ReturnFContainer("Items"));
}

// The cord that ties a shot needle to its maker; the stand-in only keeps it in the room.
public class Umbilical(Room room, Spear spear, Creature owner, Vector2 vel) : UpdatableAndDeletable;
