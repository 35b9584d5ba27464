// Stand-in for Futile, Rain World's sprite layer: sprites, containers and an atlas manager that reads atlases' element names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public class FAtlasElement(string name) { public string name = name; }

public class FAtlasManager
{
    // The game's own elements that the stand-in draws with, known from the start.
    readonly Dictionary<string, string> elements = new[] { "Futile_White", "BioSpear1", "BioSpear2", "BioSpear3" }.ToDictionary(e => e, _ => "");

    public bool DoesContainAtlas(string name) => elements.ContainsValue(name);
    public void UnloadAtlas(string name) { foreach (var e in elements.Where(e => e.Value == name).ToList()) elements.Remove(e.Key); }
    public FAtlasElement GetElementWithName(string name) => elements.ContainsKey(name) ? new(name) : throw new KeyNotFoundException($"Couldn't find element named {name}");

    // Reads a TexturePacker JSON atlas (path + ".txt", beside the program) and registers its frames under the file's name.
    public void LoadAtlas(string path)
    {
        using var json = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, path + ".txt")));
        foreach (var frame in json.RootElement.GetProperty("frames").EnumerateObject())
            elements[Path.GetFileNameWithoutExtension(frame.Name)] = Path.GetFileName(path);
    }
}


public static class Futile { public static FAtlasManager atlasManager = new(); }

public class FNode
{
    public FContainer container;
    public float x, y, rotation, scaleX = 1f, scaleY = 1f, alpha = 1f;
    public float scale { set => scaleX = scaleY = value; }
    public void MoveInFrontOfOtherNode(FNode other) => MoveBeside(other, 1);
    public void MoveBehindOtherNode(FNode other) => MoveBeside(other, 0);
    void MoveBeside(FNode other, int after)
    {
        if (container == null || other.container != container) return;
        container.children.Remove(this);
        container.children.Insert(container.children.IndexOf(other) + after, this);
    }
}

public class FContainer : FNode
{
    public readonly List<FNode> children = new();
    public void AddChild(FNode node) { node.container?.children.Remove(node); children.Add(node); node.container = this; }
}

public class FSprite : FNode
{
    public FAtlasElement element;
    public Color color = new(1f, 1f, 1f, 1f);
    public float anchorY = 0.5f;
    public FSprite(string elementName, bool quadType) => element = Futile.atlasManager.GetElementWithName(elementName);
}

public static class RXUtils
{
    public static float GetAngle(Vector2 v) => MathF.Atan2(v.y, v.x) * 180f / MathF.PI;
}
