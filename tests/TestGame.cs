using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// One game for one test: the example's scene on a fresh stand-in engine (PlayerPrefs in memory), with what the
// game logs and what `show` prints gathered in Log. Statics that the game keeps between scenes are cleared, as a
// new run of the game would have them.
public class TestGame : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter log = new StringWriter();
	public readonly Host host;

	public TestGame()
	{
		// Everything the game prints goes to Log until Dispose.
		Console.SetOut(log);
		// Value types get their default and references get null. Readonly and const fields are
		// left as they are.
		foreach (Type type in new Type[] { typeof(TennisLib), typeof(UniversalUIScript) }) {
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic)) {
				if (!field.IsInitOnly && !field.IsLiteral) {
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
			}
		}
		// TournamentTracker is not in the loop above, so its round is reset here.
		typeof(TournamentTracker).GetField("round", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
		Host.Start(null);
		host = new Host(log);
	}

	public string Log { get { return log.ToString(); } }

	// Runs host command lines (frames, send, swipe, tap, show...), e.g. Run("frames 3", "send GameManager RPGActionTap 0").
	public void Run(params string[] lines)
	{
		foreach (string line in lines) {
			host.Run(line);
		}
	}

	public static T Component<T>(string objectPath) where T : Component
	{
		return TennisScene.Find(objectPath).GetComponent<T>();
	}

	public void Dispose()
	{
		// Restores the console so later tests and the runner write to it.
		Console.SetOut(console);
	}
}
