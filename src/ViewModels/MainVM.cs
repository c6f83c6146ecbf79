/*
 * Runs one game session. It draws questions for the chosen mode from a QuestionsBase, tracks the
 * question number, the running score and which lifelines are used, and writes finished scores to
 * per-mode histories stored as JSON lists in Preferences. AddAnswer is the main step: it records
 * the current question, checks the answer and draws the next question before scoring. A game ends
 * either with a wrong answer, which saves the score, or with Win, which adds the bonus and then
 * saves.
 */
using BeARich.Models;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;

namespace BeARich.ViewModels
{
	public class MainVM
	{
		QuestionsBase Questions { get; set; }
		/// <summary>
		/// Static, so every instance and the static score helpers share it. Building a new MainVM
		/// changes it for all of them.
		/// </summary>
		public static GameMode Mode { get; set; }
		public Question CurrentQuestion { get; set; }
		int CurrentScore { get; set; }
		public string Score => CurrentScore.ToString();
		public List<Question> AnsweredQuestions { get; set; }
		int questionnumber;
		/// <summary>
		/// Only 1 to 10 are accepted, and any other value is ignored. So setting 11 leaves the
		/// number at 10, and setting 0 leaves it unchanged.
		/// </summary>
		public int QuestionNumber
		{
			get { return questionnumber; }
			set 
			{
				if(value > 0 && value < 11)
				{
					questionnumber = value;
				}
			}
		}
		public bool IsLastQuestion => QuestionNumber == 10;
		public bool IsFiftyUsed { get; set; }
		public bool IsCommHelpUsed { get; set; }

		/// <summary>
		/// Loads the question set for the mode synchronously, then draws the first question with an
		/// empty answered list, so any question can come first.
		/// </summary>
		public MainVM(GameMode mode)
		{
			Mode = mode;
			Questions = new QuestionsBase(mode);
			AnsweredQuestions = new List<Question>();
			CurrentQuestion = Questions.GetQuestion(AnsweredQuestions);
			QuestionNumber = 1;
        }

		/// <summary>
		/// The next question is drawn after the current one joins AnsweredQuestions, so the current
		/// one is not repeated until all have been used. Points scale with QuestionNumber, which is
		/// not changed here: on Medium, a correct answer at question 4 adds 200 × 4 = 800.
		/// </summary>
		public bool AddAnswer(string option)
		{
			AnsweredQuestions.Add(CurrentQuestion);
			bool val = CurrentQuestion.CheckAnswer(option);
            CurrentQuestion = Questions.GetQuestion(AnsweredQuestions);

            if (val)
			{
				switch (Mode)
				{
					case GameMode.Easy:
						CurrentScore += 100 * QuestionNumber;
						break;
					case GameMode.Medium:
						CurrentScore += 200 * QuestionNumber;
						break;
                    case GameMode.Hard:
                        CurrentScore += 300 * QuestionNumber;
                        break;
                    default:
                        CurrentScore += 100 * QuestionNumber;
                        break;
                }

				// A correct answer doesn't save the score: on the tenth question Win saves it with
				// the bonus. A wrong answer saves it at once.
			}
			else
			{
				// A wrong answer ends the game, so the points earned so far are stored now.
				SaveGameScore();
			}

			return val;
		}

		/// <summary>
		/// An empty or absent stored value deserializes to null and is replaced by an empty list,
		/// so callers never get null.
		/// </summary>
		public static List<int> GetEasyScoreHistory()
		{
			var str = Preferences.Default.Get<string>("EasyScoreHistory", "");

			var history = Newtonsoft.Json.JsonConvert.DeserializeObject<List<int>>(str);

			if(history == null)
			{
				history = new List<int>();
			}

			return history;
		}

		/// <summary>
		/// Overwrites the whole stored list. SaveGameScore reads the list, appends to it and writes
		/// it back through this method.
		/// </summary>
		public void SaveEasyScoreHistory(List<int> history)
		{
			var str = Newtonsoft.Json.JsonConvert.SerializeObject(history);

            Preferences.Default.Set("EasyScoreHistory", str);
		}

		/// <summary>
		/// The average is truncated toward zero, so scores 100 and 101 give "100". An empty history
		/// returns "0" early, because Average throws on an empty sequence.
		/// </summary>
		public static string GetEasyScoreAverage()
		{
			var results = MainVM.GetEasyScoreHistory();
			if (results.Count == 0)
			{
				return "0";
			}
			var average = results.Average();

			return ((int)average).ToString();
		}

		/// <summary>
		/// Sums the stored scores; an empty history sums to 0.
		/// </summary>
		public static string GetEasyScoreTotal()
		{
            var results = MainVM.GetEasyScoreHistory();
            var sum = results.Sum();

            return sum.ToString();
        }

        /// <summary>
        /// Works like the Easy version, but under the MediumScoreHistory key.
        /// </summary>
        public static List<int> GetMediumScoreHistory()
        {
            var str = Preferences.Default.Get<string>("MediumScoreHistory", "");

            var history = Newtonsoft.Json.JsonConvert.DeserializeObject<List<int>>(str);

            if (history == null)
            {
                history = new List<int>();
            }

            return history;
        }

        public void SaveMediumScoreHistory(List<int> history)
        {
            var str = Newtonsoft.Json.JsonConvert.SerializeObject(history);

            Preferences.Default.Set("MediumScoreHistory", str);
        }

        public static string GetMediumScoreAverage()
        {
            var results = MainVM.GetMediumScoreHistory();
            if (results.Count == 0)
            {
                return "0";
            }
            var average = results.Average();

            return ((int)average).ToString();
        }

        public static string GetMediumScoreTotal()
        {
            var results = MainVM.GetMediumScoreHistory();
            var sum = results.Sum();

            return sum.ToString();
        }

        /// <summary>
        /// Works like the Easy version, but under the HardScoreHistory key.
        /// </summary>
        public static List<int> GetHardScoreHistory()
        {
            var str = Preferences.Default.Get<string>("HardScoreHistory", "");

            var history = Newtonsoft.Json.JsonConvert.DeserializeObject<List<int>>(str);

            if (history == null)
            {
                history = new List<int>();
            }

            return history;
        }

        public void SaveHardScoreHistory(List<int> history)
        {
            var str = Newtonsoft.Json.JsonConvert.SerializeObject(history);

            Preferences.Default.Set("HardScoreHistory", str);
        }

        public static string GetHardScoreAverage()
        {
            var results = MainVM.GetHardScoreHistory();
            if (results.Count == 0)
            {
                return "0";
            }
            var average = results.Average();

            return ((int)average).ToString();
        }

        public static string GetHardScoreTotal()
        {
            var results = MainVM.GetHardScoreHistory();
            var sum = results.Sum();

            return sum.ToString();
        }


        /// <summary>
        /// Picks the history by the static Mode and falls back to Easy for any other value. It
        /// reads the history twice: once for the empty check and once to average it.
        /// </summary>
        public static string GetScoreAverage()
        {
            switch (MainVM.Mode)
            {
                case GameMode.Easy:
                    {
                        if (MainVM.GetEasyScoreHistory().Count == 0)
                        {
                            return "0";
                        }
						else
						{
                            var results = MainVM.GetEasyScoreHistory();
                            var average = results.Average();

                            return ((int)average).ToString();
                        }
                    }

                case GameMode.Medium:
                    {
                        if (MainVM.GetMediumScoreHistory().Count == 0)
                        {
                            return "0";
                        }
                        else
                        {
                            var results = MainVM.GetMediumScoreHistory();
                            var average = results.Average();

                            return ((int)average).ToString();
                        }
                    }

                case GameMode.Hard:
                    {
                        if (MainVM.GetHardScoreHistory().Count == 0)
                        {
                            return "0";
                        }
                        else
                        {
                            var results = MainVM.GetHardScoreHistory();
                            var average = results.Average();

                            return ((int)average).ToString();
                        }
                    }

                default:
                    {
                        if(MainVM.GetEasyScoreHistory().Count == 0)
						{
                            return "0";
						}
						else
						{
                            var results = MainVM.GetEasyScoreHistory();
                            var average = results.Average();

                            return ((int)average).ToString();
                        }
                    }
            }
		}

        /// <summary>
        /// Uses the same choice of history as GetScoreAverage, but returns the sum; an empty
        /// history gives "0".
        /// </summary>
        public static string GetScoreTotal()
        {
            switch (MainVM.Mode)
            {
                case GameMode.Easy:
                    {
                        var results = MainVM.GetEasyScoreHistory();
                        var sum = results.Sum();

                        return sum.ToString();
                    }

                case GameMode.Medium:
                    {
                        var results = MainVM.GetMediumScoreHistory();
                        var sum = results.Sum();

                        return sum.ToString();
                    }

                case GameMode.Hard:
                    {
                        var results = MainVM.GetHardScoreHistory();
                        var sum = results.Sum();

                        return sum.ToString();
                    }

                default:
                    {
                        var results = MainVM.GetEasyScoreHistory();
                        var sum = results.Sum();

                        return sum.ToString();
                    }
            }
        }


        /// <summary>
        /// Restarts the counters for a new game. It doesn't draw a new question or clear
        /// AnsweredQuestions, so questions seen earlier on this instance stay excluded.
        /// </summary>
        public void Reset()
		{
			QuestionNumber = 1;
			CurrentScore = 0;
			IsFiftyUsed = false;
			IsCommHelpUsed = false;
		}

		/// <summary>
		/// A score of zero is not stored, so a game with no points earned adds no entry to the
		/// history or to its average.
		/// </summary>
		public void SaveGameScore()
		{
			if(CurrentScore == 0)
			{
				return;
			}

			switch (Mode)
			{
				case GameMode.Easy:
					{
                        var easyscorehistory = GetEasyScoreHistory();

						if(easyscorehistory == null)
						{
							easyscorehistory = new List<int>();
						}

                        easyscorehistory.Add(CurrentScore);

                        SaveEasyScoreHistory(easyscorehistory);
                        break;
                    }

                case GameMode.Medium:
                    {
                        var mediumscorehistory = GetMediumScoreHistory();

                        if (mediumscorehistory == null)
                        {
                            mediumscorehistory = new List<int>();
                        }

                        mediumscorehistory.Add(CurrentScore);

                        SaveMediumScoreHistory(mediumscorehistory);
                        break;
                    }

                case GameMode.Hard:
                    {
                        var hardscorehistory = GetHardScoreHistory();

                        if (hardscorehistory == null)
                        {
                            hardscorehistory = new List<int>();
                        }

                        hardscorehistory.Add(CurrentScore);

                        SaveHardScoreHistory(hardscorehistory);
                        break;
                    }

                default:
                    {
                        var easyscorehistory = GetEasyScoreHistory();

                        if (easyscorehistory == null)
                        {
                            easyscorehistory = new List<int>();
                        }

                        easyscorehistory.Add(CurrentScore);

                        SaveEasyScoreHistory(easyscorehistory);
                        break;
                    }
            }
		}

        /// <summary>
        /// Adds the 1,000,000 bonus to the points already earned, sets ResultVM.IsLevelWin for the
        /// result page, then saves. Example: if ten correct Easy answers are scored at numbers 1 to
        /// 10, they earn 5,500, and 1,005,500 is stored.
        /// </summary>
        public void Win()
        {
            CurrentScore += 1000000;
            ResultVM.IsLevelWin = true; 
            SaveGameScore();
        }
    }
}
