using System;
using System.IO;
using System.Text.Json;
using spearsnail;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game loads a mod once per process: the plug-in is made and started here, once, as BepInEx and Rain World do.
public static class Host
{
    /// <summary>
    /// One game object serves every test; parallelization is off for the assembly, so its static
    /// state is never touched by two tests at once.
    /// </summary>
    public static readonly RainWorld Game = new();
    public static readonly string LoadLog;
    /// <summary>
    /// Read from the modinfo.json beside the test binaries; a missing file or "id" makes Host's
    /// type initializer fail.
    /// </summary>
    public static readonly string ModId = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "modinfo.json"))).RootElement.GetProperty("id").GetString();

    static Host()
    {
        // The game's templates hold quantified creatures (flies) as well as those the stand-in names.
        StaticWorld.creatureTemplates.Add(new CreatureTemplate(new CreatureTemplate.Type("Fly", true)) { quantified = true });
        // The fly template goes in first so the plug-in's start sees it; OnEnable runs before
        // OnModsInit, and LoadLog keeps both outputs.
        LoadLog = Capture(() => { new spearsnailmain().OnEnable(); Game.OnModsInit(); });
    }

    public static string Capture(Action act)
    {
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        // The finally restores the previous writer even when act throws, so nested captures each
        // restore their own.
        try { act(); } finally { Console.SetOut(old); }
        return log.ToString();
    }

    // A room viewed by a camera: floor at tile row 2, water below row 4.
    public static Room NewRoom()
    {
        var game = new RainWorldGame();
        var world = new World(new Region("SU"));
        world.abstractRooms.Add(new AbstractRoom("SU_A01"));
        var room = new Room(game, world, world.abstractRooms[0]) { floor = 2, waterLevel = 4 };
        // Not kept here: Run reaches it through room.camera.
        new RoomCamera(room);
        return room;
    }

    public static Creature Spawn(Room room, CreatureTemplate.Type type, int x, int y)
    {
        // Room index 0 is the single abstract room NewRoom adds.
        var acrit = new AbstractCreature(room.world, StaticWorld.GetCreatureTemplate(type), null, new WorldCoordinate(0, x, y, -1), room.game.GetNewID());
        room.abstractRoom.AddEntity(acrit);
        acrit.RealizeInRoom();
        return acrit.realizedCreature;
    }

    // A needle with poison, lodged in the target where one is given.
    public static Spear Needle(Room room, Creature target, float poison, int x = 5, int y = 5)
    {
        var abstractSpear = new AbstractSpear(room.world, null, new WorldCoordinate(0, x, y, -1), room.game.GetNewID(), false);
        room.abstractRoom.AddEntity(abstractSpear);
        abstractSpear.RealizeInRoom();
        var needle = (Spear)abstractSpear.realizedObject;
        needle.Spear_makeNeedle(1, false);
        // Set after Spear_makeNeedle, so this value replaces whatever making the needle set.
        needle.GetSpearData().poisonAmount = poison;
        // With no target the needle lies loose at (x, y).
        if (target != null) needle.LodgeInCreature(new(target, target.mainBodyChunk), false);
        return needle;
    }

    // Frames as the game runs them, update then draw, until done or out of frames; returns the log.
    public static string Run(Room room, int frames, Func<bool> done = null) => Capture(() =>
    {
        // done is checked before every frame, so a condition already true runs none; with no done,
        // all frames run.
        for (int i = 0; i < frames && done?.Invoke() != true; i++) { room.Update(); room.camera.DrawUpdate(0.5f); }
    });
}
