// Stand-ins for the phone's half of MAUI Essentials, which throws on plain net10.0: preferences in
// a JSON file, the app's Raw files from beside the build, and a vibrator and browser that write a
// line saying what they do.
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;

namespace PhoneHost;

class FilePreferences(string file) : IPreferences
{
	readonly Dictionary<string, string> values = File.Exists(file)
		? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)) : new();

	public bool ContainsKey(string key, string sharedName = null) => values.ContainsKey(key);

	public void Remove(string key, string sharedName = null) { values.Remove(key); Save(); }

	public void Clear(string sharedName = null) { values.Clear(); Save(); }

	public void Set<T>(string key, T value, string sharedName = null)
	{
		values[key] = JsonConvert.SerializeObject(value);
		Save();
	}

	public T Get<T>(string key, T defaultValue, string sharedName = null) =>
		values.TryGetValue(key, out var json) ? JsonConvert.DeserializeObject<T>(json) : defaultValue;

	void Save()
	{
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, JsonConvert.SerializeObject(values));
	}
}

class PackageFileSystem(string appData) : IFileSystem
{
	public string CacheDirectory => Path.GetTempPath();

	public string AppDataDirectory => appData;

	// Completes at once, as a phone does.
	public Task<Stream> OpenAppPackageFileAsync(string filename) =>
		Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

	public Task<bool> AppPackageFileExistsAsync(string filename) =>
		Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
}

class ConsoleVibration : IVibration
{
	public bool IsSupported => true;

	public void Vibrate() => Vibrate(TimeSpan.FromMilliseconds(500));

	public void Vibrate(TimeSpan duration) => Console.WriteLine($"(vibration: vibrates {duration.TotalSeconds} s)");

	public void Cancel() { }
}

class ConsoleBrowser : IBrowser
{
	public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
	{
		Console.WriteLine($"(browser: opens {uri})");
		return Task.FromResult(true);
	}
}
