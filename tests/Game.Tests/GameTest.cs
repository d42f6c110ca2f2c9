using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the example does, with its own data folder; the engine is one per process.
public abstract class GameTest : IDisposable
{
	protected string dataPath;
	protected StringWriter log = new StringWriter(), output = new StringWriter();

	protected GameTest ()
	{
		// Both writers stay set for the whole test: Dispose scans log for exceptions, and tests
		// read printed output such as OpenURL lines.
		Console.SetError(log);
		Console.SetOut(output);
		Start(Directory.CreateTempSubdirectory("rocketshock").FullName);
	}

	// A script that threw during the test breaks its job, even though the frame went on as Unity's does
	public void Dispose ()
	{
		Assert.DoesNotContain("Exception: ", log.ToString());
	}

	// A new start of the game over the data folder _path (a later session when it already holds data)
	protected void Start (string _path)
	{
		// Engine, remote and input state is static and outlives a test, so each start clears it; a
		// Fire left true would otherwise shoot in the next test.
		Host.Reset();
		// Some tests lower the frame rate, so every start goes back to 60 frames a second.
		Host.FrameStep = 1 / 60f;
		PhotonRemote.Reset();
		SIS.Billing.AnswersPaid = false;
		Inputs.Fire = Inputs.Jump = Inputs.Reload = false;
		Inputs.Horizontal = Inputs.Vertical = Inputs.MouseX = Inputs.MouseY = 0;
		dataPath = _path;
		Host.DataPath = _path;
		Program.Start();
	}

	// Runs example commands, returning what they printed
	protected static string Do (params string[] _lines)
	{
		return string.Concat(_lines.Select(Commands.Run));
	}

	protected static string Show (string _component = null)
	{
		return Commands.Show(_component);
	}

	// Whether _text shows on the screen at some moment of the next _seconds
	protected static bool Seen (string _text, float _seconds)
	{
		// This polls every 0.25 s, so text shown for less than that between polls can be missed; a
		// wait that prints anything counts as not seen.
		for (float t = 0; t < _seconds; t += 0.25f)
			if (Do("wait 0.25") == "" && Show().Contains(_text)) return true;
		return false;
	}

	protected static T Get<T> () where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	// Quick play into a free-for-all match, perks locked in
	protected static void JoinMatch ()
	{
		Assert.Equal("", Do("call MenuNetworkController.JoinFreeForAll", "wait 3", "call UIPerks.Ready"));
	}

	// ... and spawned, with the player given a moment to land
	protected static GameObject Spawn ()
	{
		JoinMatch();
		Do("call SpawnController.TrySpawn", "wait 4");
		return Values.PlayerLocal.gameObject;
	}

	// Bob (or _nick) joins and spawns _distance in front of the local player, who aims at his middle
	protected static GameObject BobInFront (float _distance, string _nick = "Bob")
	{
		Transform me = Values.PlayerLocal;
		Vector3 at = me.position + me.forward * _distance;
		Do("remote join " + _nick, "remote spawn " + _nick + " " + at.x + " " + at.y + " " + at.z);
		return GameObject.FindGameObjectsWithTag("player").Last(p => p.transform != me);
	}
}
