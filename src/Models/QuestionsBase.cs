using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.IO;
using BeARich.Views;
using Microsoft.Maui.Storage;

namespace BeARich.Models
{
	public class QuestionsBase
	{
		public List<Question> Questions { get; set; }
		/// <summary>
		/// LoadQuestions waits for the file, so Questions is filled when the constructor returns.
		/// </summary>
		public QuestionsBase(GameMode mode) 
		{ 
			Questions = new List<Question>();
			LoadQuestions(mode); 
		}

		private void LoadQuestions(GameMode mode)
		{
			string fileName = "easy.txt";

			switch (mode)
			{
				case GameMode.Easy:
					fileName = "easy.txt";
					break;
				case GameMode.Medium:
					fileName = "medium.txt";
					break;
				case GameMode.Hard:
					fileName = "hard.txt";
					break;
			}

			using var stream = Task.Run(() => FileSystem.OpenAppPackageFileAsync(fileName)).GetAwaiter().GetResult();

			using var reader = new StreamReader(stream);
			var lst = JsonConvert.DeserializeObject<List<Question>>(reader.ReadToEnd());
			// Questions with any option of 23 or more characters are dropped.
			Questions = lst.Where(q => q.OptionA.Length < 23 && q.OptionB.Length < 23 && q.OptionC.Length < 23 && q.OptionD.Length < 23).ToList();
		}

		public Question GetQuestion(List<Question> answered)
		{
			Random rnd = new Random();
			var index = rnd.Next(0, Questions.Count);
			
			// Draws again until the question isn't already answered; once every question has been
			// used, any one is drawn.
			if (answered != null && answered.Count > 0 && Questions.Any(q => answered.IndexOf(q) < 0)) 
			{ 
				Question res;
				do
				{
					index = rnd.Next(0, Questions.Count);
					res = Questions[index];
				} while (answered.IndexOf(res) >= 0);

				return res;
			}
			else
			{
				return Questions[index];
			}
		}
	}
}
