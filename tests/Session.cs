/*
 * Runs one game for tests. The constructor resets the static Options, sends Host.Log into Log and
 * builds a Game on a preferences file. Do then feeds it commands, and the helpers read active
 * objects, components and fields. Dispose points Host.Log back at the console and deletes the
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// One start of the game, as the example runs it, with what the stand-ins print kept in Log.
public sealed class Session : IDisposable
{
	public readonly List<string> Log = new List<string>();
	public readonly string PrefsPath;
	readonly Game game;

	public Session(string scene, string prefsPath = null)
	{
		// A Guid gives each session its own temp file unless a path is passed.
		PrefsPath = prefsPath ?? Path.Combine(Path.GetTempPath(), "spaceshift-test-" + Guid.NewGuid() + ".txt");
		Options.music = true; Options.sound = true; Options.graphics = 1; Options.interstatialIndx = 0;
		Host.Log = Log.Add;
		game = new Game(PrefsPath, scene);
	}

	public void Do(params string[] commands) { foreach (string c in commands) game.Do(c); }
	/// <summary>
	/// Returns null when no active object has the name, so Get, Player and Camera then throw.
	/// </summary>
	public GameObject Find(string name) { return Host.ActiveObjects.FirstOrDefault(o => o.name == name); }
	public T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
	public bool Printed(string text) { return Log.Any(l => l.Contains(text)); }
	public Transform Player { get { return Find("Player").transform; } }
	public Vector3 Camera { get { return Find("Main Camera").transform.position; } }

	public static T Field<T>(object target, string name)
	{
		// A name that matches no instance field makes GetField return null and this line throw.
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
	}

	// A clone of a barrel's shot, placed where it flies into the ship.
	public ShotParameters Shoot(string barrel, Vector3 at)
	{
		Transform shot = (Transform)UnityEngine.Object.Instantiate(Get<Shooting>(barrel).misslePrefab, at, Quaternion.identity);
		return shot.GetComponent<ShotParameters>();
	}

	public void Dispose()
	{
		Host.Log = Console.WriteLine;
		// File.Delete raises no error if the file was never written.
		File.Delete(PrefsPath);
	}
}
