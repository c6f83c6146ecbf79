/*
 * Result page shown after an answer. On appearing it picks a header, a text, a button image and a
 * sound clip from the ResultVM flags, with a level win taking priority over a plain correct
 * answer, and then plays the clip and vibrates. The button and the back button share one routing
 * rule. A won, finished level goes to the next level unless the next mode is Hard; anything else
 * returns to the main page, and a loss is marked as a try-again.
 */
using BeARich.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using Plugin.Maui.Audio;
using System;

namespace BeARich.Views;

public partial class ResultStatus : ContentPage
{
	IAudioPlayer AudioPlayer;

	/// <summary>
	/// Subscribes to the app's Sleep event, so playback stops when the app is put to sleep.
	/// </summary>
	public ResultStatus()
	{
		InitializeComponent();
		
		(Application.Current as App).Sleep += ResultStatus_Sleep;
	}

	private void ResultStatus_Sleep(object sender, EventArgs e)
	{
		AudioPlayer?.Stop();
	}

	protected async override void OnAppearing()
	{
		base.OnAppearing();
		AudioPlayer?.Dispose();

		if (ResultVM.IsLevelWin)
		{
			Header.Text = "1000000!";
            Desc.Text = "Level is finished!";
			Next.Source = ImageSource.FromFile("cont.png");
			// The level-win flag is cleared once it is shown, so the next visit falls back to
			// IsWin.
			ResultVM.IsLevelWin = false;
			// Each visit creates a new player for the chosen clip, replacing the one from the
			// previous visit, which was disposed above.
			AudioPlayer = AudioManager.Current.CreatePlayer(await FileSystem.OpenAppPackageFileAsync("epicwin.mp3"));
		}
		else
		{
			if (ResultVM.IsWin)
			{
                Header.Text = "Congrats!";
                Desc.Text = "Correct answer!";
                Next.Source = ImageSource.FromFile("cont.png");
				AudioPlayer = AudioManager.Current.CreatePlayer(await FileSystem.OpenAppPackageFileAsync("win.mp3"));
			}
			else
			{
                Header.Text = "Sorry!";
                Desc.Text = "Wrong answer";
                Next.Source = ImageSource.FromFile("try_again.png");
				AudioPlayer = AudioManager.Current.CreatePlayer(await FileSystem.OpenAppPackageFileAsync("lose.mp3"));
				
			}
		}
		PlayMusic();
		
	}

	private void Next_Clicked(object sender, EventArgs e)
	{
		if(ResultVM.IsWin && NavVM.IsLevelFinished && NavVM.NextGameMode != Models.GameMode.Hard)
		{
			Shell.Current.GoToAsync($"///nextlevel", true);
		}
		else
		{
			if (!ResultVM.IsWin)
			{
				NavVM.IsTryAgain = true;
			}

			Shell.Current.GoToAsync($"///main", true);
		}
	}

	private void PlayMusic()
	{
		// Sound depends on the Sounds preference, with an unset value counting as on. Vibration is
		// still attempted here, because VibrationVM checks its own setting.
		if(Preferences.Default.Get<bool>("Sounds", true)) 
			AudioPlayer.Play();

        VibrationVM.VibrateLong();
    }

	protected override void OnDisappearing()
	{
		base.OnDisappearing();
		AudioPlayer?.Stop();
	}

	/// <summary>
	/// Returning true stops the default back navigation from also running.
	/// </summary>
	protected override bool OnBackButtonPressed()
	{
        if (ResultVM.IsWin && NavVM.IsLevelFinished && NavVM.NextGameMode != Models.GameMode.Hard)
        {
            Shell.Current.GoToAsync($"///nextlevel", true);
        }
        else
        {
            if (!ResultVM.IsWin)
            {
                NavVM.IsTryAgain = true;
            }

            Shell.Current.GoToAsync($"///main", true);
        }

        return true;
    }
}
