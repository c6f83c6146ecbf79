/*
 * The three game levels, each with its own question file.
 */
namespace BeARich.Models
{
	public enum GameMode
	{
		Easy,
		Medium,
		Hard
	}
}
