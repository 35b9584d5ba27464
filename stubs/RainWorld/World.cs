// Stand-in for Rain World's game, world, rooms and room camera: a flat room with a water level, updated and drawn frame by frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public record struct EntityID(int number);

public class StoryGameSession { public SlugcatStats.Name saveStateNumber; }

public class RainWorldGame
{
    int nextID;
    public StoryGameSession GetStorySession;
    public bool IsStorySession => GetStorySession != null;
    public EntityID GetNewID() => new(++nextID);
}

public class Region(string name) { public string name = name; }

public class World(Region region)
{
    public Region region = region;
    public List<AbstractRoom> abstractRooms = new();
    public AbstractRoom GetAbstractRoom(WorldCoordinate pos) => abstractRooms[pos.room];
}

public record struct WorldCoordinate(int room, int x, int y, int abstractNode);

public class AbstractRoom(string name)
{
    public string name = name;
    public Room realizedRoom;
    public List<AbstractPhysicalObject> entities = new();
    public void AddEntity(AbstractPhysicalObject entity) => entities.Add(entity);
}

public class UpdatableAndDeletable
{
    public Room room;
    public virtual void Update(bool eu) { }
}

// A room of 20-pixel tiles: floorAltitude is a tile's height above the floor row, and tiles below waterLevel are water.
public class Room
{
    public RainWorldGame game;
    public World world;
    public AbstractRoom abstractRoom;
    public AImap aimap;
    public int floor, waterLevel;
    public RoomCamera camera;
    public List<UpdatableAndDeletable> updateList = new();
    bool evenUpdate;

    public Room(RainWorldGame game, World world, AbstractRoom abstractRoom)
    {
        (this.game, this.world, this.abstractRoom, aimap) = (game, world, abstractRoom, new AImap(this));
        abstractRoom.realizedRoom = this;
    }

    public bool BeingViewed => camera != null;
    /// <summary>
    /// Tiles here record only whether they lie below waterLevel, where the game's rooms read tiles
    /// from their level geometry.
    /// </summary>
    public Tile GetTile(WorldCoordinate pos) => new(pos.y < waterLevel);
    public void AddObject(UpdatableAndDeletable obj) { updateList.Add(obj); obj.room = this; }
    /// <summary>
    /// Sounds are only logged as text here; the game plays them through its sound system.
    /// </summary>
    public void PlaySound(SoundID soundId, Vector2 pos, float vol, float pitch) => Debug.Log($"sound {soundId} at {pos}");
    public void PlaySound(SoundID soundId, float pan, float vol, float pitch) => Debug.Log($"sound {soundId}");

    public void Update()
    {
        evenUpdate = !evenUpdate;
        foreach (var obj in updateList.ToArray()) obj.Update(evenUpdate);
    }

    public record Tile(bool AnyWater);
}

public class AImap(Room room)
{
    /// <summary>
    /// Altitude here is just y minus floor, with no terrain; the game's AI map measures it from the
    /// room's geometry.
    /// </summary>
    public AItile getAItile(WorldCoordinate pos) => new(pos.y - room.floor);
}

public record AItile(int floorAltitude);

public static class SharedPhysics { public record struct CollisionResult(PhysicalObject obj, BodyChunk chunk); }

public interface IDrawable
{
    void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam);
    void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos);
}

// Views a room: initiates its objects' graphics, keeps a SpriteLeaser for each drawable and draws them every frame.
public class RoomCamera
{
    public Room room;
    public Vector2 pos;
    readonly Dictionary<string, FContainer> containers = new();
    public readonly Dictionary<IDrawable, SpriteLeaser> spriteLeasers = new();

    public RoomCamera(Room room) { this.room = room; room.camera = this; }

    public FContainer ReturnFContainer(string name) => containers.TryGetValue(name, out var c) ? c : containers[name] = new FContainer();

    public void DrawUpdate(float timeStacker)
    {
        foreach (var obj in room.updateList.OfType<PhysicalObject>())
        {
            obj.InitiateGraphicsModule();
            if ((obj.graphicsModule as IDrawable ?? obj as IDrawable) is IDrawable drawable && !spriteLeasers.ContainsKey(drawable))
                spriteLeasers[drawable] = new SpriteLeaser(drawable, this);
        }
        foreach (var (drawable, sLeaser) in spriteLeasers) drawable.DrawSprites(sLeaser, this, timeStacker, pos);
    }

    internal static void AddSprites(SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContainer)
    {
        foreach (var sprite in sLeaser.sprites) (newContainer ?? rCam.ReturnFContainer("Midground")).AddChild(sprite);
    }

    public class SpriteLeaser
    {
        public FSprite[] sprites;
        public SpriteLeaser(IDrawable obj, RoomCamera rCam) => obj.InitiateSprites(this, rCam);
    }
}
