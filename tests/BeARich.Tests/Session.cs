using BeARich.Models;
using BeARich.ViewModels;
using Newtonsoft.Json;
using PhoneHost;
using Xunit;

// The app keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BeARich.Tests;

/// <summary>The app started in the phone stand-in on fresh preferences, with what it writes captured.</summary>
public sealed class Session : IDisposable
{
	public const string NoPromo = "http://127.0.0.1:9/";
	readonly StringWriter output = new();
	readonly TextWriter console = Console.Out;
	public readonly string Folder;
	public Phone Phone { get; private set; }
	public string Screen { get; private set; }

	public Session(string promoUrl = NoPromo)
	{
		Folder = Directory.CreateTempSubdirectory("bearich").FullName;
		Console.SetOut(output);
		Restart(promoUrl);
	}

	/// <summary>Starts the app again with the same preferences.</summary>
	public void Restart(string promoUrl = NoPromo)
	{
		Environment.SetEnvironmentVariable("BEARICH_PROMO_URL", promoUrl);
		// On a phone each start is a new process, so the static state between pages starts clear.
		ResultVM.IsLevelWin = NavVM.IsTryAgain = NavVM.IsLevelFinished = false;
		Phone = Phone.Start(Folder);
		Screen = Phone.Screen();
	}

	/// <summary>Runs the commands and returns the screen; Output then holds what they wrote.</summary>
	public string Do(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach (var command in commands)
			Phone.Run(command);
		return Screen = Phone.Screen();
	}

	public string Output => output.ToString();

	/// <summary>Starts a game of the level from the menu, consent stored first.</summary>
	public string Play(string level)
	{
		Do("tap Start", "tap accept.png");
		return Do("tap " + level);
	}

	/// <summary>The letter of the correct option of the question on the screen, looked up in the level's file.</summary>
	public string Correct()
	{
		var question = Questions(Line("Level: | ").ToLower()).Single(q => Screen.Contains("\n" + q.question + "\n"));
		return "ABCD"[question.options.IndexOf(question.correct_answer)].ToString();
	}

	public string Wrong() => Correct() == "A" ? "B" : "A";

	/// <summary>The text of the option with that letter on the game page.</summary>
	public string Option(string letter) => Line($"[Answer{letter} answer.png] | {letter}: | ");

	/// <summary>Answers the ten questions of the level correctly, up to the level-win page.</summary>
	public string FinishLevel()
	{
		for (int i = 1; i < 10; i++)
			Do("tap Answer" + Correct(), "tap Next");
		return Do("tap Answer" + Correct());
	}

	public string Line(string start) => Screen.Split('\n').Single(l => l.StartsWith(start))[start.Length..];

	public static List<Question> Questions(string level) =>
		JsonConvert.DeserializeObject<List<Question>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, level + ".txt")));

	public static long Bytes(string file) => new FileInfo(Path.Combine(AppContext.BaseDirectory, file)).Length;

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(Folder, true);
	}
}
