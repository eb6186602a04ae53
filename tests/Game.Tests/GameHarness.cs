using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as the host does (examples/Host), in a fresh scene and save folder, and runs
/// typed host commands on it.
/// </summary>
public sealed class GameHarness : IDisposable
{
	public readonly string saveDir;

	public GameHarness(string mode = "Game", string saveDir = null)
	{
		this.saveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		EngineLoop.Reset();
		GameHost.Start(mode, this.saveDir);
	}

	/// <summary>Runs host commands ("click X Y", "wait N", "key Escape"...); false once the game quit.</summary>
	public bool Run(params string[] commands) { return GameHost.Run(commands); }

	public string Screen { get { return EngineLoop.ScreenText; } }

	public FrontEnd FrontEnd { get { return VeldaTro.gFronEnd; } }

	/// <summary>The same save folder in a new scene: a restart of the program.</summary>
	public GameHarness Restart(string mode = "Game")
	{
		return new GameHarness(mode, saveDir);
	}

	public void Dispose()
	{
		EngineLoop.Reset();
	}
}
