/*
 * Starts the app against a local promo server and checks the start banner. When the promoZone
 * answer's image loads, the banner page shows only that image, and a tap opens the answer's link.
 * When the image request gets a 404, the page falls back to its welcome text with no animation.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace BeARich.Tests;

public class BannerTests
{
	/// <summary>A promoZone answer on a free port of 127.0.0.1, and its banner image or a 404 for it.</summary>
	sealed class PromoServer : IDisposable
	{
		readonly HttpListener listener = new();
		public readonly string Url;

		public PromoServer(bool withImage)
		{
			// Port 0 makes the OS choose a free port, which is released again so the HttpListener
			// can listen on it.
			var free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			Url = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/";
			free.Stop();
			listener.Prefixes.Add(Url);
			listener.Start();
			Task.Run(async () =>
			{
				while (listener.IsListening)
				{
					var context = await listener.GetContextAsync();
					// Any path other than promoZone counts as the banner image request, and
					// withImage false answers it with a 404.
					var body = context.Request.Url.AbsolutePath == "/promoZone"
						? Encoding.UTF8.GetBytes($$"""{"imageIdentifier": "{{Url}}banner.png", "navigateLink": "https://promo.example/offer"}""")
						: withImage ? Encoding.ASCII.GetBytes("\x89PNG") : null;
					context.Response.StatusCode = body == null ? 404 : 200;
					if (body != null)
						await context.Response.OutputStream.WriteAsync(body);
					context.Response.Close();
				}
			});
		}

		public void Dispose() => listener.Close();
	}

	[Fact]
	public void ThePromoImageFillsThePageAndItsTapOpensTheLink()
	{
		using var server = new PromoServer(withImage: true);
		using var session = new Session(server.Url);
		Assert.Equal("== BannerV ==\n[BannerImg image from the web]\n", session.Screen);
		session.Do("tap BannerImg");
		Assert.Contains("(browser: opens https://promo.example/offer)", session.Output);
	}

	[Fact]
	public void APromoWhoseImageFailsShowsTheWelcomeScreen()
	{
		using var server = new PromoServer(withImage: false);
		using var session = new Session(server.Url);
		Assert.StartsWith("== BannerV ==\nWelcome\n", session.Screen);
		Assert.DoesNotContain("animation", session.Screen);
	}
}
