using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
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
		ResetStatics();
		GameHost.Start(mode, this.saveDir);
	}

	/// <summary>
	/// A new process's static state for the game's types and the plug-in stand-ins (the global
	/// namespace of the game assembly, less the services library's BBConfig): fields back to their defaults, then each static initializer
	/// run again. Test hooks are set after this, on the started game.
	/// </summary>
	public static unsafe void ResetStatics()
	{
		foreach (Type type in typeof(VeldaTro).Assembly.GetTypes())
		{
			if (type.Namespace != null || type == typeof(BBConfig) || type.ContainsGenericParameters || type.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!field.IsLiteral && !field.IsInitOnly && !field.IsDefined(typeof(CompilerGeneratedAttribute), false))
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			// Reflection runs a type initializer once only; its code is called again directly.
			if (type.TypeInitializer != null) ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
		}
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
