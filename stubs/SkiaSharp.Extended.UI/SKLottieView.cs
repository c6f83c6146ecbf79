// Stand-in for SkiaSharp.Extended.UI's Lottie view, which NuGet doesn't serve here: a plain View
// with the properties the app sets, and no rendering.
using Microsoft.Maui.Controls;

namespace SkiaSharp.Extended.UI.Controls;

public class SKLottieView : View
{
	public string Source { get; set; }
	public int RepeatCount { get; set; }
	public bool IsAnimationEnabled { get; set; } = true;
}
