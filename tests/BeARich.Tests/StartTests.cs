/*
 * Drives one Session through a first start (welcome screen, then privacy, then menu after
 * accepting), then restarts it and expects Start to skip privacy.
 */
using Xunit;

namespace BeARich.Tests;

public class StartTests
{
	[Fact]
	public void StartShowsWelcomeThenPrivacyOnFirstStartAndMenuOnceConsentIsStored()
	{
		using var session = new Session();
		Assert.StartsWith("== BannerV ==\nWelcome\n", session.Screen);
		Assert.DoesNotContain("animation", session.Screen);
		Assert.StartsWith("== Privacy ==", session.Do("tap Start"));
		Assert.StartsWith("== Menu ==", session.Do("tap accept.png"));

		// After Restart, the consent accepted earlier is expected to persist, so Start opens the
		// menu directly.
		session.Restart();
		Assert.StartsWith("== Menu ==", session.Do("tap Start"));
	}
}
