using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep their state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test launches the app on a fresh scene built by the host's own code, on persistent data of
/// its own, against the shop's server stand-in started once in this process.
/// </summary>
public abstract class AppTest : IDisposable
{
	protected static readonly string ServerData = CopyOf(ArtServer.DefaultData);
	protected static readonly string Server = StartServer();
	protected readonly string data = Path.Combine(Path.GetTempPath(), "app-test-" + Guid.NewGuid().ToString("N"));
	protected App app;

	static string CopyOf(string folder)
	{
		string copy = Path.Combine(Path.GetTempPath(), "art-server-" + Guid.NewGuid().ToString("N"));
		foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(copy, Path.GetRelativePath(folder, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		return copy;
	}

	static string StartServer()
	{
		int port = ArtServer.FreePort();
		ArtServer.Start(port, ServerData);
		return "http://127.0.0.1:" + port;
	}

	protected App Launch()
	{
		EngineHost.output = line => { };
		app = App.Launch(Server, data);
		return app;
	}

	protected void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			app.Execute(command);
		}
	}

	/// <summary>Types a code on the keys, one tap a digit.</summary>
	protected void EnterCode(string code)
	{
		foreach (char digit in code)
		{
			Do("CodeField CodeScript.SendInput " + digit);
		}
	}

	/// <summary>From a launch: the code screen closed, code 12345 entered, "target1test" seen.</summary>
	protected void SeeArtwork()
	{
		Do("CodeField CodeViewScript.Hide");
		EnterCode("12345");
		Do("see target1test");
	}

	protected T Get<T>(string name)
	{
		return app.Find(name).GetComponent<T>();
	}

	protected bool Printed(string text)
	{
		return EngineHost.printed.Any(line => line.Contains(text));
	}

	protected static string ActualScreen()
	{
		return GameObject.FindGameObjectWithTag("ActualScreen").name;
	}

	public virtual void Dispose()
	{
		Assert.Empty(EngineHost.errors);
		Directory.Delete(data, true);
	}
}
