/*
 * Settings page with on/off image pairs for sounds and for vibration, both stored as bool
 * Preferences that default to true when unset. OnAppearing shows the stored state. Each click
 * handler writes the new value at once and swaps the two images, so the active image marks the
 * current choice.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using System;

namespace BeARich.Views;

public partial class Settings : ContentPage
{
	public Settings()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Reads the stored values on every visit rather than only once at construction.
	/// </summary>
	protected override void OnAppearing()
	{
		base.OnAppearing();

		if (Preferences.Default.Get<bool>("Sounds", true))
		{
			SoundsOn.Source = ImageSource.FromFile("on_active.png");
			SoundsOff.Source = ImageSource.FromFile("off_inactive.png");			
		}
		else
		{
			SoundsOn.Source = ImageSource.FromFile("on_inactive.png");
			SoundsOff.Source = ImageSource.FromFile("off_active.png");
		}

		if (Preferences.Default.Get<bool>("Vibration", true))
        {
            VibrationOn.Source = ImageSource.FromFile("on_active.png");
            VibrationOff.Source = ImageSource.FromFile("off_inactive.png");
        }
        else
        {
            VibrationOn.Source = ImageSource.FromFile("on_inactive.png");
            VibrationOff.Source = ImageSource.FromFile("off_active.png");
        }
    }

	private void SoundsOn_Clicked(object sender, EventArgs e)
	{
		// Saved at once. VibrationVM and ResultStatus read these keys each time they vibrate or
		// play, so the change applies to the next sound or vibration.
		Preferences.Default.Set("Sounds", true);
		SoundsOn.Source = ImageSource.FromFile("on_active.png");
		SoundsOff.Source = ImageSource.FromFile("off_inactive.png");
	}

    private void SoundsOff_Clicked(object sender, EventArgs e)
    {
        Preferences.Default.Set("Sounds", false);
        SoundsOn.Source = ImageSource.FromFile("on_inactive.png");
        SoundsOff.Source = ImageSource.FromFile("off_active.png");
    }

	private void VibrationOn_Clicked(object sender, EventArgs e)
	{
        Preferences.Default.Set("Vibration", true);
        VibrationOn.Source = ImageSource.FromFile("on_active.png");
        VibrationOff.Source = ImageSource.FromFile("off_inactive.png");
    }

    private void VibrationOff_Clicked(object sender, EventArgs e)
    {
        Preferences.Default.Set("Vibration", false);
        VibrationOn.Source = ImageSource.FromFile("on_inactive.png");
        VibrationOff.Source = ImageSource.FromFile("off_active.png");
    }

    /// <summary>
    /// Always goes to the main page, and returns true to suppress the default back behaviour.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        Shell.Current.GoToAsync($"///main", true);

        return true;
    }
}
