using BeARich.ViewModels;
using Xunit;

namespace BeARich.Tests;

/// <summary>The jobs of shared/JOBS.md, played in the phone stand-in as a user plays them.</summary>
public class JobTests
{
	[Fact]
	public void PrivacyLinkOpensThePolicyAndBackOpensTheMenuWithoutConsent()
	{
		using var session = new Session();
		session.Do("tap Start", "tap You can read our privacy policy");
		Assert.Contains("(browser: opens https://policy-site.example/)", session.Output);
		Assert.StartsWith("== Menu ==", session.Do("back"));

		// Backing out without accepting stores no consent, so a start on the same preferences
		// shows the privacy page again.
		session.Restart();
		Assert.StartsWith("== Privacy ==", session.Do("tap Start"));
	}

	[Fact]
	public void EachLevelStartsAGameFromItsOwnFile()
	{
		using var session = new Session();
		session.Do("tap Start", "tap accept.png");
		foreach (var level in new[] { "Easy", "Medium", "Hard" })
		{
			session.Do("tap " + level);
			Assert.Equal(level, session.Line("Level: | "));
			Assert.Equal("0", session.Line("Score: | "));
			// Line returns the text after its prefix, so "(highlighted)" right after "1 " means
			// question 1 is the current one.
			Assert.StartsWith("(highlighted) | 2 |", session.Line("1 "));
			// Correct only looks up the letter, and change.png returns to the level menu for the
			// next level.
			session.Correct();
			session.Do("tap change.png");
		}
	}

	[Fact]
	public void CorrectAnswersScoreByLevelAndAWrongOneStoresTheRoundAndTriesAgain()
	{
		using var session = new Session();
		session.Play("Medium");
		// For Medium, question 1 is worth 200 points, and question 2, answered by tapping the
		// option's text, adds 400, giving 600.
		Assert.Contains("Congrats!\nCorrect answer!\n", session.Do("tap Answer" + session.Correct()));
		Assert.Contains($"(sound: plays {Session.Bytes("win.mp3")} bytes)", session.Output);
		session.Do("tap Next");
		Assert.Equal("200", session.Line("Score: | "));
		session.Do("tap " + session.Option(session.Correct()), "tap Next");
		Assert.Equal("600", session.Line("Score: | "));
		// After two answers, question 3 carries the highlight.
		Assert.StartsWith("| 2 | 3 (highlighted)", session.Line("1 "));

		// Both lifelines are used before the wrong answer, so the next round can show that they
		// come back enabled.
		session.Do("tap Fifty", "tap Help", "tap help.png", "back");
		Assert.Contains("Sorry!\nWrong answer\n", session.Do("tap " + session.Option(session.Wrong())));
		Assert.Contains($"(sound: plays {Session.Bytes("lose.mp3")} bytes)", session.Output);
		// The wrong answer stores the round's 600 in Medium's history and starts over at question
		// 1 with score 0.
		Assert.Equal([600], MainVM.GetMediumScoreHistory());
		Assert.Contains("[Fifty fifty.png] | [Help help.png]\n", session.Do("tap Next"));
		Assert.Equal("0", session.Line("Score: | "));
		Assert.StartsWith("(highlighted)", session.Line("1 "));
	}

	[Fact]
	public void FinishingALevelStoresItOnceWithTheBonusAndLeadsToTheNextLevel()
	{
		using var session = new Session();
		session.Play("Easy");
		Assert.Contains("1000000!\nLevel is finished!\n", session.FinishLevel());
		Assert.Contains($"(sound: plays {Session.Bytes("epicwin.mp3")} bytes)", session.Output);
		// 100 points times 1 to 10 gives 5500, and the 1000000 bonus on top gives 1005500, stored
		// once.
		Assert.Equal([1005500], MainVM.GetEasyScoreHistory());
		Assert.StartsWith("== NextLevelStatus ==", session.Do("tap Next"));
		// Back from the next-level page returns to the game on the same level.
		Assert.StartsWith("== Main ==", session.Do("back"));

		session.FinishLevel();
		session.Do("tap Next", "tap next.png");
		Assert.Equal("Medium", session.Line("Level: | "));
		session.FinishLevel();
		// Continue keeps Medium but starts a fresh round with score 0.
		session.Do("tap Next", "tap Continue");
		Assert.Equal("Medium", session.Line("Level: | "));
		Assert.Equal("0", session.Line("Score: | "));

		session.Do("tap change.png", "tap Hard");
		session.FinishLevel();
		// Hard has no level after it, so Next stays on Hard back at question 1.
		session.Do("tap Next");
		Assert.Equal("Hard", session.Line("Level: | "));
		Assert.StartsWith("(highlighted)", session.Line("1 "));
	}

	[Fact]
	public void FiftyBlanksTwoWrongOptionsAndStaysUsedForTheRound()
	{
		using var session = new Session();
		session.Play("Easy");
		var correct = session.Correct();
		session.Do("tap Fifty");
		// Two options are blank, never the correct one, and they stay blank after visiting the
		// audience page and continuing.
		Assert.Equal(2, "ABCD".Count(letter => session.Option(letter.ToString()) == ""));
		Assert.NotEqual("", session.Option(correct));
		session.Do("tap Help", "tap Continue");
		Assert.Equal(2, "ABCD".Count(letter => session.Option(letter.ToString()) == ""));
		// The next question shows all four options, while Fifty stays disabled until the round
		// ends.
		Assert.Contains("[Fifty fifty.png] (disabled)", session.Do("tap Answer" + correct, "tap Next"));
		Assert.DoesNotContain("ABCD", letter => session.Option(letter.ToString()) == "");
	}

	[Fact]
	public void AskingTheAudienceShowsSharesWithTheLargestOnTheCorrectOption()
	{
		using var session = new Session();
		session.Play("Hard");
		Assert.StartsWith("== CommunityDetailsStatus ==", session.Do("tap Help"));
		// Continuing from the details page without opening the shares leaves Help enabled, with
		// nothing after it on the line.
		Assert.Contains("[Help help.png]\n", session.Do("tap Continue"));

		var correct = session.Correct();
		session.Do("tap Help", "tap help.png");
		var shares = "ABCD".Select(letter => int.Parse(session.Line(letter + ": ").TrimEnd('%'))).ToList();
		Assert.Equal(100, shares.Sum());
		// Ties are allowed, as the correct option only has to equal the largest share.
		Assert.Equal(shares.Max(), shares["ABCD".IndexOf(correct)]);
		Assert.Contains("[Help help.png] (disabled)", session.Do("tap Continue"));
	}

	[Fact]
	public void HighScoreShowsAveragesAndTotalsOfTheStoredRounds()
	{
		using var session = new Session();
		session.Play("Easy");
		// Easy rounds: correct then wrong stores 100, and correct, correct, wrong stores 100 + 200
		// = 300, giving average 200 and total 400.
		foreach (var correct in new[] { true, false, true, true, false })
			session.Do("tap Answer" + (correct ? session.Correct() : session.Wrong()), "tap Next");
		session.Do("tap change.png", "tap Hard");
		// Back from the game stores Hard's 300, and tapping Hard again makes Hard the current
		// level.
		session.Do("tap Answer" + session.Correct(), "tap Next", "back", "tap Hard");
		Assert.Contains("This level\nAverage: | 300 | Total: | 300\nEasy\nAverage: | 200 | Total: | 400\n"
			+ "Medium\nAverage: | 0 | Total: | 0\nHard\nAverage: | 300 | Total: | 300\n", session.Do("tap score.png"));
		Assert.StartsWith("== Main ==", session.Do("back"));
	}

	[Fact]
	public void SettingsAreStoredAndFollowedBySoundsAndVibration()
	{
		using var session = new Session();
		session.Play("Easy");
		Assert.Contains("[SoundsOn on_inactive.png] | [SoundsOff off_active.png]\nVibration\n[VibrationOn on_inactive.png]",
			session.Do("tap settings.png", "tap SoundsOff", "tap VibrationOff"));
		session.Do("back");
		session.Do("tap Answer" + session.Correct());
		// With both turned off, a correct answer writes no sound or vibration line.
		Assert.DoesNotContain("(sound", session.Output);
		Assert.DoesNotContain("(vibration", session.Output);

		session.Restart();
		// After the restart, sounds are still off, as the setting is kept in the preferences file.
		Assert.Contains("[SoundsOn on_inactive.png]", session.Do("tap Start", "tap Easy", "tap settings.png"));
		session.Do("tap SoundsOn", "back");
		session.Do("tap Answer" + session.Correct());
		Assert.Contains($"(sound: plays {Session.Bytes("click.mp3")} bytes)", session.Output);
		Assert.DoesNotContain("(vibration", session.Output);
	}

	[Fact]
	public void ChangeLevelAndBackFromTheGameOpenTheMenuAndBackStoresTheScore()
	{
		using var session = new Session();
		session.Play("Medium");
		Assert.StartsWith("== Menu ==", session.Do("tap change.png"));
		session.Do("tap Medium");
		session.Do("tap Answer" + session.Correct(), "tap Next");
		// Back from the game opens the menu and stores the round's 200 in Medium's history.
		Assert.StartsWith("== Menu ==", session.Do("back"));
		Assert.Equal([200], MainVM.GetMediumScoreHistory());
	}

	[Fact]
	public void BackFromEachPageReturnsToTheGame()
	{
		using var session = new Session();
		session.Play("Easy");
		foreach (var page in new[] { "tap score.png", "tap settings.png", "tap Help", "tap AnswerA" })
			Assert.StartsWith("== Main ==", session.Do(page, "back"));
		// help.png on the details page opens the shares page, whose back also returns to the game.
		Assert.StartsWith("== CommunityResultStatus ==", session.Do("tap Help", "tap help.png"));
		Assert.StartsWith("== Main ==", session.Do("back"));
	}

	[Fact]
	public void SleepStopsAPlayingResultSound()
	{
		using var session = new Session();
		session.Play("Easy");
		session.Do("tap Answer" + session.Wrong());
		// The sleep command stops the window, which raises App's Sleep event, so the playing lose
		// sound stops.
		session.Do("sleep");
		Assert.Contains($"(sound: {Session.Bytes("lose.mp3")} bytes stops)", session.Output);
	}
}
