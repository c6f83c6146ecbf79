/*
 * Fetches a promotional banner in two HTTP steps. A JSON request to the promo zone gives an image
 * address and a click link, and the image is then downloaded and kept as raw bytes, as a stream
 * and as a MAUI image source. Request reports success through its bool result, and raises Finished
 * with a null sender both after a failure and after a successful load, so a listener can go on
 * either way.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using System.IO;
using Newtonsoft.Json.Linq;

namespace BeARich.Models
{
	public class Banner
	{
		/// <summary>
		/// The base address is read from the BEARICH_PROMO_URL environment variable on each access,
		/// with a built-in fallback. It must end with a slash, because promoZone is appended to it
		/// directly.
		/// </summary>
		private static string BaseUrl => Environment.GetEnvironmentVariable("BEARICH_PROMO_URL") ?? "https://promo.example/";
		public byte[] Bytes { get; set; }
		public ImageSource Src { get; set; }
		public Stream Str { get; set; }
		public string ClickUrl { get; set; }
		public string ImgUrl { get; set; }
		public event EventHandler Finished;

		public async Task<bool> Request()
		{
			try
			{
				using SocketsHttpHandler socketHandler = new SocketsHttpHandler()
				{ 
					PooledConnectionIdleTimeout = TimeSpan.FromSeconds(10),
					PooledConnectionLifetime = TimeSpan.FromSeconds(10)
				};
				HttpClient client = new HttpClient(socketHandler);
				client.Timeout = TimeSpan.FromSeconds(10);
				HttpResponseMessage response = await client.GetAsync($"{BaseUrl}promoZone");
				if (!response.IsSuccessStatusCode)
				{
					Finished?.Invoke(null, EventArgs.Empty);
					return false;
				}

				var str = await response.Content.ReadAsStringAsync();
				JObject jsonResult = Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(str);

				ImgUrl = jsonResult["imageIdentifier"].Value<string>();
				ClickUrl = jsonResult["navigateLink"].Value<string>();

				if(string.IsNullOrEmpty(ImgUrl))
				{
					Finished?.Invoke(null, EventArgs.Empty);
					return false;
				}

                // The client has no base address, so ImgUrl must be absolute; a relative one
                // throws, and the catch below reports failure.
                response = await client.GetAsync(ImgUrl);

                // Only a 200 status is accepted here, which is stricter than the 2xx check on the
                // first request.
                if (response.StatusCode == HttpStatusCode.OK)
				{
					Bytes = await response.Content.ReadAsByteArrayAsync();

					if (Bytes != null)
					{
						Str = new MemoryStream(Bytes);
						// The factory returns a new stream over the bytes each time, so the image can
						// be read again.
						Src = ImageSource.FromStream(() => new MemoryStream(Bytes));
						Finished?.Invoke(null, EventArgs.Empty);						
					}
				}
				else
				{
					Finished?.Invoke(null, EventArgs.Empty);
					return false;
				}

				return true;
			}
			catch (Exception)
			{
				Finished?.Invoke(null, EventArgs.Empty);
				return false;
			}
		}
	}
}
