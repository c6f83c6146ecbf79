using BeARich.Models;

namespace BeARich;

public class App : Application
{
	// Made new with each App, so every start asks the promo server afresh.
	public static Banner Banner { get; private set; }

	public event EventHandler Sleep;

	public App()
	{
		Banner = new Banner();
	}

	protected override Window CreateWindow(IActivationState activationState)
	{
		return new Window(new AppShell());
	}

	protected override void OnSleep()
	{
		base.OnSleep();
		Sleep?.Invoke(this, EventArgs.Empty);
	}
}
