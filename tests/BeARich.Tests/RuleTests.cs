/*
 * Checks the game rules directly on Question, QuestionsBase and MainVM, without tapping through
 * pages. It covers exact answer checks, option length bands, the random draws of both lifelines,
 * loading and filtering question files, drawing unanswered questions, scoring, the question-number
 * range and how rounds are stored per level. Tests that need preferences or the real files open a
 * Session first, and the file tests install their own IFileSystem through Phone.Install.
 */
using System.Text;
using BeARich.Models;
using BeARich.ViewModels;
using Microsoft.Maui.Storage;
using PhoneHost;
using Xunit;

namespace BeARich.Tests;

public class QuestionTests
{
	/// <summary>
	/// The correct answer is the option at index correct.
	/// </summary>
	static Question Ask(int correct, params string[] options) =>
		new() { question = "?", options = [.. options], correct_answer = options[correct] };

	[Fact]
	public void CheckAnswerTakesOnlyTheExactText()
	{
		var question = Ask(1, "Rome", "Paris", "Oslo", "Bern");
		Assert.True(question.CheckAnswer("Paris"));
		Assert.False(question.CheckAnswer("paris"));
		Assert.False(question.CheckAnswer("Paris "));
	}

	[Fact]
	public void AnswersOf11And15CharactersAreMediumAndLong()
	{
		var shortest = Ask(0, "1234567890", "a", "b", "c");
		var medium = Ask(0, "a", "12345678901", "b", "12345678901234");
		var longest = Ask(0, "a", "b", "c", "123456789012345");
		// Judged by the longest option, up to 10 characters is short, 11 and up is medium, and 15
		// and up is also long, so the last two bands overlap.
		Assert.Equal((true, false, false), (shortest.AreShortAnswers, shortest.AreMediumAnswers, shortest.AreLongAnswers));
		Assert.Equal((false, true, false), (medium.AreShortAnswers, medium.AreMediumAnswers, medium.AreLongAnswers));
		Assert.Equal((false, true, true), (longest.AreShortAnswers, longest.AreMediumAnswers, longest.AreLongAnswers));
	}

	[Fact]
	public void HideFiftyGivesTwoDifferentWrongOptions()
	{
		// HideFifty is random, so it is drawn many times for each correct position, and the two
		// indexes must differ and skip the correct one.
		for (int correct = 0; correct < 4; correct++)
			for (int draw = 0; draw < 100; draw++)
			{
				var (first, second) = Ask(correct, "A", "B", "C", "D").HideFifty();
				Assert.NotEqual(first, second);
				Assert.DoesNotContain(correct, new[] { first, second });
			}
	}

	[Fact]
	public void AudienceSharesSumTo100WithTheLargestOnTheCorrectOption()
	{
		for (int correct = 0; correct < 4; correct++)
			for (int draw = 0; draw < 2000; draw++)
			{
				var shares = Ask(correct, "A", "B", "C", "D").CommHelp();
				Assert.Equal(100, shares.Sum());
				Assert.Equal(shares.Max(), shares[correct]);
			}
	}
}

public class QuestionsBaseTests
{
	/// <summary>
	/// The second question's longest option has 22 characters and the third's has 23, so only the
	/// third falls at the cutoff.
	/// </summary>
	const string Three = """
		[{"question": "One?", "options": ["a", "b", "c", "d"], "correct_answer": "a"},
		 {"question": "Two?", "options": ["a", "b", "c", "1234567890123456789012"], "correct_answer": "a"},
		 {"question": "Long?", "options": ["a", "b", "12345678901234567890123", "d"], "correct_answer": "a"}]
		""";

	/// <summary>
	/// Serves the same JSON for any file name, optionally after a delay.
	/// </summary>
	class OneFile(string json, int delay = 0) : IFileSystem
	{
		public string CacheDirectory => "";
		public string AppDataDirectory => "";
		public async Task<Stream> OpenAppPackageFileAsync(string filename)
		{
			await Task.Delay(delay);
			return new MemoryStream(Encoding.UTF8.GetBytes(json));
		}
		public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(true);
	}

	static QuestionsBase Load(string json)
	{
		Phone.Install(typeof(FileSystem), "SetCurrent", new OneFile(json));
		// The mode doesn't matter here, since OneFile answers every file name alike.
		return new QuestionsBase(GameMode.Easy);
	}

	[Fact]
	public void EachLevelLoadsItsFile()
	{
		using var session = new Session();
		foreach (var (mode, file) in new[] { (GameMode.Easy, "easy"), (GameMode.Medium, "medium"), (GameMode.Hard, "hard") })
			Assert.Equal(Session.Questions(file).Select(q => q.question), new QuestionsBase(mode).Questions.Select(q => q.question));
	}

	[Fact]
	public void QuestionsWithAnOptionOf23CharactersOrMoreAreDropped()
	{
		Assert.Equal(["One?", "Two?"], Load(Three).Questions.Select(q => q.question));
	}

	[Fact]
	public void AGameGetsItsFirstQuestionWhenTheFileOpensLater()
	{
		// The 100 ms delay makes the file open late, yet the constructor must still return with a
		// question from it.
		Phone.Install(typeof(FileSystem), "SetCurrent", new OneFile(Three, delay: 100));
		Assert.Contains(new MainVM(GameMode.Easy).CurrentQuestion.question, new[] { "One?", "Two?" });
	}

	[Fact]
	public void ADrawAvoidsAnsweredQuestionsAndStillGivesOneWhenAllAreAnswered()
	{
		var bank = Load(Three);
		for (int draw = 0; draw < 50; draw++)
			Assert.Equal("Two?", bank.GetQuestion([bank.Questions[0]]).question);
		// Runs on a task with a five-second limit, so an endless redraw fails the test instead of
		// hanging it.
		var all = Task.Run(() => bank.GetQuestion(bank.Questions));
		Assert.True(all.Wait(TimeSpan.FromSeconds(5)), "the draw never ends once every question is answered");
		Assert.Contains(all.Result, bank.Questions);
	}
}

public class MainVMTests
{
	static MainVM Answer(MainVM vm, bool correct)
	{
		// The empty string stands for a wrong answer, and the increment moves on to the next
		// question.
		vm.AddAnswer(correct ? vm.CurrentQuestion.correct_answer : "");
		vm.QuestionNumber += 1;
		return vm;
	}

	[Fact]
	public void PointsAre100200Or300TimesTheQuestionNumber()
	{
		using var session = new Session();
		// Easy: 100×1 + 100×2 = 300. Medium and Hard double and triple that, giving 600 and 900.
		Assert.Equal("300", Answer(Answer(new MainVM(GameMode.Easy), true), true).Score);
		Assert.Equal("600", Answer(Answer(new MainVM(GameMode.Medium), true), true).Score);
		Assert.Equal("900", Answer(Answer(new MainVM(GameMode.Hard), true), true).Score);
	}

	[Fact]
	public void QuestionNumberStaysWithin1To10()
	{
		using var session = new Session();
		var vm = new MainVM(GameMode.Easy) { QuestionNumber = 10 };
		vm.QuestionNumber += 1;
		vm.QuestionNumber = 0;
		// Neither 11 nor 0 moves the number away from 10, which is the last question.
		Assert.Equal(10, vm.QuestionNumber);
		Assert.True(vm.IsLastQuestion);
	}

	[Fact]
	public void AWrongAnswerStoresTheRoundInItsLevelUnlessItHasNoPoints()
	{
		using var session = new Session();
		// A wrong answer at score 0 stores nothing, and after one correct Medium answer only
		// Medium's history gets the 200.
		Answer(new MainVM(GameMode.Medium), false);
		Assert.Empty(MainVM.GetMediumScoreHistory());
		Answer(Answer(new MainVM(GameMode.Medium), true), false);
		Assert.Equal([200], MainVM.GetMediumScoreHistory());
		Assert.Empty(MainVM.GetEasyScoreHistory());
		Assert.Empty(MainVM.GetHardScoreHistory());
	}

	[Fact]
	public void AFinishedLevelIsStoredOnceWithTheBonus()
	{
		using var session = new Session();
		var vm = new MainVM(GameMode.Hard);
		for (int number = 1; number < 10; number++)
			Answer(vm, true);
		vm.AddAnswer(vm.CurrentQuestion.correct_answer);
		vm.Win();
		// Nine answers advance the question number and the tenth is added at question 10, so 300 ×
		// (1 + … + 10) = 16500, plus the 1000000 bonus.
		Assert.Equal([300 * 55 + 1000000], MainVM.GetHardScoreHistory());
	}

	[Fact]
	public void AveragesAreCutToWholeNumbersAndTotalsKeptPerLevel()
	{
		using var session = new Session();
		var vm = new MainVM(GameMode.Hard);
		vm.SaveEasyScoreHistory([100, 251]);
		vm.SaveHardScoreHistory([1, 2]);
		// Easy averages 351 / 2 = 175.5, shown as 175, and Hard averages 1.5, shown as 1. Medium
		// has no rounds and shows 0 for both.
		Assert.Equal(("175", "351"), (MainVM.GetEasyScoreAverage(), MainVM.GetEasyScoreTotal()));
		Assert.Equal(("0", "0"), (MainVM.GetMediumScoreAverage(), MainVM.GetMediumScoreTotal()));
		Assert.Equal(("1", "3"), (MainVM.GetHardScoreAverage(), MainVM.GetHardScoreTotal()));
		// The overall pair follows the level of the latest MainVM: Hard first, then Easy once a
		// new Easy MainVM exists.
		Assert.Equal(("1", "3"), (MainVM.GetScoreAverage(), MainVM.GetScoreTotal()));
		new MainVM(GameMode.Easy);
		Assert.Equal(("175", "351"), (MainVM.GetScoreAverage(), MainVM.GetScoreTotal()));
	}

	[Fact]
	public void ResetClearsTheRoundButKeepsTheAnsweredQuestions()
	{
		using var session = new Session();
		var vm = Answer(new MainVM(GameMode.Easy), true);
		vm.IsFiftyUsed = vm.IsCommHelpUsed = true;
		vm.Reset();
		Assert.Equal((1, "0", false, false), (vm.QuestionNumber, vm.Score, vm.IsFiftyUsed, vm.IsCommHelpUsed));
		// The answered question stays listed, so the next round doesn't draw it again.
		Assert.Single(vm.AnsweredQuestions);
	}
}
