// The phone's part for BeARich, and no more: it installs the Essentials stand-ins, starts the app as
// a MAUI host does (MauiProgram, the window from App, a window handler with a MauiContext), runs it
// on one UI thread, prints the current page as text and takes taps and back as typed commands.
using System.Collections.Concurrent;
using System.Reflection;
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Storage;
using SkiaSharp.Extended.UI.Controls;

namespace PhoneHost;

public class Phone
{
	readonly UiThread ui = new();
	Window window;

	public static string DefaultDataFolder =>
		Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BeARich");

	/// <summary>Starts the app with its preferences in dataFolder, and returns once it is idle.</summary>
	public static Phone Start(string dataFolder)
	{
		Install(typeof(Preferences), "SetDefault", new FilePreferences(Path.Combine(dataFolder, "preferences.json")));
		Install(typeof(FileSystem), "SetCurrent", new PackageFileSystem(dataFolder));
		Install(typeof(Vibration), "SetDefault", new ConsoleVibration());
		Install(typeof(Browser), "SetDefault", new ConsoleBrowser());
		DispatcherProvider.SetCurrent(new AtOnceDispatcher());

		var phone = new Phone();
		SynchronizationContext.SetSynchronizationContext(phone.ui);
		var mauiApp = BeARich.MauiProgram.CreateMauiApp();
		var context = new MauiContext(mauiApp.Services);
		var app = mauiApp.Services.GetRequiredService<IApplication>();
		phone.window = (Window)app.CreateWindow(new ActivationState(context));
		var handler = new WindowHandler();
		handler.SetMauiContext(context);
		phone.window.Handler = handler;
		((IWindow)phone.window).Created();
		((IWindow)phone.window).Activated();
		phone.Settle();
		return phone;
	}

	/// <summary>Installs an Essentials implementation through its internal setter, as Essentials has no public one.</summary>
	public static void Install(Type type, string setter, object implementation) =>
		type.GetMethod(setter, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, [implementation]);

	/// <summary>Runs one command (tap X, back, sleep, resume) until the app is idle again.</summary>
	public void Run(string command)
	{
		if (command.StartsWith("tap "))
			Tap(command[4..].Trim());
		else if (command == "back")
			Shell.Current.SendBackButtonPressed();
		else if (command == "sleep")
			((IWindow)window).Stopped();
		else if (command == "resume")
			((IWindow)window).Resumed();
		else
			Console.WriteLine("commands: tap X, back, sleep, resume, quit");
		Settle();
	}

	/// <summary>Realizes the current page and runs the UI thread until it is idle on the same page.</summary>
	void Settle()
	{
		Page page;
		do
		{
			page = CurrentPage;
			ui.RunUntilIdle();
		} while (page != CurrentPage);
	}

	public Page CurrentPage =>
		(Page)((IShellContentController)Shell.Current.CurrentItem.CurrentItem.CurrentItem).GetOrCreateContent();

	/// <summary>The current page's name, then each visible element on a line; a row's elements share one.</summary>
	public string Screen()
	{
		var screen = new StringBuilder($"== {CurrentPage.GetType().Name} ==\n");
		foreach (var element in Visible(CurrentPage))
		{
			if (element is HorizontalStackLayout row)
				screen.AppendLine(string.Join(" | ", Visible(row).Select(Describe).Where(s => s != null)));
			else if (Describe(element) is string line)
				screen.AppendLine(line);
		}
		return screen.ToString();
	}

	static IEnumerable<Element> Visible(IVisualTreeElement parent, bool intoRows = false)
	{
		foreach (var child in parent.GetVisualChildren().OfType<VisualElement>().Where(v => v.IsVisible))
		{
			yield return child;
			if (intoRows || child is not HorizontalStackLayout)
				foreach (var inner in Visible(child, intoRows))
					yield return inner;
		}
	}

	static string Describe(Element element) => element switch
	{
		Label label when label.TextColor is { } c && c != Colors.Black && c != Colors.White =>
			$"{label.Text} (highlighted)",
		Label label => label.Text,
		ImageButton button => $"[{button.StyleId}{(button.StyleId is null ? "" : " ")}{ImageName(button.Source)}]"
			+ (button.IsEnabled ? "" : " (disabled)"),
		SKLottieView animation => $"(animation {animation.Source})",
		_ => null
	};

	static string ImageName(ImageSource source) => source switch
	{
		FileImageSource file => file.File,
		null => "no image",
		_ => "image from the web"
	};

	void Tap(string name)
	{
		var element = Visible(CurrentPage, true).FirstOrDefault(e => e.StyleId == name || e is Label l && l.Text == name && l.GestureRecognizers.Count > 0
				|| e is ImageButton { StyleId: null } b && (b.Source as FileImageSource)?.File == name);
		if (element is ImageButton button)
		{
			if (button.IsEnabled)
				((Microsoft.Maui.IButton)button).Clicked();
			else
				Console.WriteLine($"({name} is disabled)");
		}
		else if (element is Label label)
		{
			var sendTapped = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic);
			foreach (var tap in label.GestureRecognizers.OfType<TapGestureRecognizer>())
				sendTapped.Invoke(tap, [label, null]);
		}
		else
			Console.WriteLine($"(nothing to tap called {name})");
	}

	/// <summary>The phone's UI thread: continuations queue here and run in turn.</summary>
	class UiThread : SynchronizationContext
	{
		readonly BlockingCollection<(SendOrPostCallback, object)> queue = new();
		int operations;

		public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

		public override void OperationStarted() => Interlocked.Increment(ref operations);

		public override void OperationCompleted()
		{
			Interlocked.Decrement(ref operations);
			queue.Add((_ => { }, null));
		}

		/// <summary>Runs the queue until it is empty and no async void handler is still awaiting.</summary>
		public void RunUntilIdle()
		{
			while (queue.Count > 0 || Volatile.Read(ref operations) > 0)
			{
				var (callback, state) = queue.Take();
				callback(state);
			}
		}
	}

	class AtOnceDispatcher : IDispatcher, IDispatcherProvider
	{
		public bool IsDispatchRequired => false;

		public bool Dispatch(Action action)
		{
			action();
			return true;
		}

		public bool DispatchDelayed(TimeSpan delay, Action action) => Dispatch(action);

		public IDispatcherTimer CreateTimer() => throw new NotSupportedException();

		public IDispatcher GetForCurrentThread() => this;
	}

	class WindowHandler() : ElementHandler<IWindow, object>(new PropertyMapper<IWindow, WindowHandler>())
	{
		protected override object CreatePlatformElement() => new object();
	}
}
