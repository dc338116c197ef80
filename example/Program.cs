using System;
using System.Linq;
using UnityEngine;

// The example host: it builds the level's scene, then plays the typed commands.
int level = args.Length > 0 ? int.Parse(args[0]) : 1;
foreach (var pair in args.Skip(1).Select(a => a.Split('=')))
{
    PlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
}
SceneBuilder.Build(level);
Engine.Step();
Commands.Read(Console.In);
