/*
 * Static navigation state shared between pages, plus two events that the Raise methods fire with a
 * null sender and empty arguments.
 */
using System;
using BeARich.Models;

namespace BeARich.ViewModels
{
	public static class NavVM
	{
		public static bool IsTryAgain { get; set; }
		public static bool IsLevelFinished { get; set; }
		public static GameMode NextGameMode { get; set; }
		public static event EventHandler LevelChanged;
		public static event EventHandler HelpUsed;

		public static void RaiseLevelChanged()
		{
			LevelChanged?.Invoke(null, EventArgs.Empty);
		}

		public static void RaiseHelpUsed()
		{
			HelpUsed?.Invoke(null, EventArgs.Empty);
		}
	}
}
