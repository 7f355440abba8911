// The start: opens the game on its Main Menu, then carries out one typed command a line and prints
// what it drew. An optional argument seeds UnityEngine.Random so that a run repeats.
using System;
using UnityEngine;

Console.Write(Host.Start(args.Length > 0 ? int.Parse(args[0]) : null, "playerprefs.txt"));
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
	Console.Write("> " + line + "\n" + Host.Do(line));
