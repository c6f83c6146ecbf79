/*
 * Static result state shared between the game and its result page.
 */
using System.Collections.Generic;

namespace BeARich.ViewModels
{
	public static class ResultVM
	{
		public static bool IsWin { get; set; }
		public static bool IsLevelWin { get; set; }
		public static List<int> CommResults { get; set; }
	}
}
