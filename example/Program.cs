// The start: does Rain World's and BepInEx's part in loading the mod, and no more.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using spearsnail;

// RainWorld.OnModsInit below only invokes the On.RainWorld._OnModsInit delegate, so the plug-in is
// enabled first.
new spearsnailmain().OnEnable(); // as BepInEx does
var rainWorld = new RainWorld();
rainWorld.OnModsInit(); // as the game does

var game = new RainWorldGame();
var world = new World(new Region("SU"));
world.abstractRooms.Add(new AbstractRoom("SU_A01"));
// With floor 2 and waterLevel 4, tile y is water when y < 4 and lies y - 2 above the floor, so the
// snail at y 5 is dry at altitude 3.
var room = new Room(game, world, world.abstractRooms[0]) { floor = 2, waterLevel = 4 };
// The constructor sets room.camera, which the loop draws through and which makes BeingViewed true.
new RoomCamera(room);
Creature Spawn(CreatureTemplate.Type type, int x, int y)
{
    var acrit = new AbstractCreature(world, StaticWorld.GetCreatureTemplate(type), null, new WorldCoordinate(0, x, y, -1), game.GetNewID());
    room.abstractRoom.AddEntity(acrit);
    acrit.RealizeInRoom();
    return acrit.realizedCreature;
}
var snail = (Snail)Spawn(CustomTemplates.SpearSnail, 10, 5);
var lizard = Spawn(CreatureTemplate.Type.BlueLizard, 10, 15);
Console.WriteLine($"A spear snail (size {snail.size:0.00}) clings to the floor; a blue lizard is 10 tiles above it.");

// Frames as the game runs them; what happens is printed with repeated lines folded.
var stdout = Console.Out;
string last = null;
int repeats = 0, frame = 0;
// Folds consecutive identical lines: a, a, a, b prints a, then a count of 2, then b, because a
// count is written only when a different line arrives.
void Say(string text)
{
    if (text == last) { repeats++; return; }
    if (repeats > 0) stdout.WriteLine($"  (the line above {repeats} more times)");
    (last, repeats) = (text, 0);
    stdout.WriteLine($"frame {frame}: {text}");
}
// Starts null so the first needle found is always reported; after that only changes of its mode
// are.
Weapon.Mode? needleMode = null;
for (; frame < 3000 && !lizard.dead; frame++)
{
    // Console output from updating and drawing is captured for the frame so that it passes through
    // Say's folding.
    var log = new StringWriter();
    Console.SetOut(log);
    room.Update();
    room.camera.DrawUpdate(0.5f);
    Console.SetOut(stdout);
    foreach (var line in log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries)) Say(line);
    var needle = room.updateList.OfType<Spear>().FirstOrDefault();
    if (needle != null && needle.mode != needleMode)
        Say($"the snail's first needle is {needleMode = needle.mode}{(needle.stuckInChunk != null ? " in the " + ((Creature)needle.stuckInChunk.owner).Template.name : "")}");
    // Readings carry no frame number, so unchanged health and stun fold into one line when nothing
    // else is said between them.
    if (frame % 20 == 0) Say($"lizard health {((HealthState)lizard.State).health:0.000}, stun {lizard.stun}");
}
Say($"the lizard is {(lizard.dead ? "dead" : "alive")}, health {((HealthState)lizard.State).health:0.000}; needles made: {room.updateList.OfType<Spear>().Count()}");

var id = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "modinfo.json"))).RootElement.GetProperty("id").GetString();
var unlock = SandboxUnlockID.SpearSnail;
rainWorld.OnModsDisabled([new ModManager.Mod { id = id }]);
rainWorld.UnloadResources();
Console.WriteLine($"Disabled {id}: spear snail unlock listed: {MultiplayerUnlocks.CreatureUnlockList.Contains(unlock)}; creature type registered: {CreatureTemplate.Type.values.Contains("SpearSnail")}; atlases loaded: {Futile.atlasManager.DoesContainAtlas("Conesnail") || Futile.atlasManager.DoesContainAtlas("BiospearGradient")}");
