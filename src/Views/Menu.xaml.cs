/*
 * Difficulty menu: each button writes its mode to the shared NavVM.NextGameMode, raises NavVM's
 * level-changed notification, then navigates with animation to the absolute main route.
 */
using BeARich.Models;
using BeARich.ViewModels;

namespace BeARich.Views;

using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using System;

public partial class Menu : ContentPage
{
    public Menu()
	{
		InitializeComponent();
	}

    private void Easy_Clicked(object sender, EventArgs e)
    {
        // The mode is set before the notification, so any handler it triggers reads the new
        // choice.
        NavVM.NextGameMode = GameMode.Easy;
        NavVM.RaiseLevelChanged();
        Shell.Current.GoToAsync("///main", true);
    }

    private void Medium_Clicked(object sender, EventArgs e)
    {
        NavVM.NextGameMode = GameMode.Medium;
        NavVM.RaiseLevelChanged();
        Shell.Current.GoToAsync("///main", true);
    }

    private void Hard_Clicked(object sender, EventArgs e)
    {
        NavVM.NextGameMode = GameMode.Hard;
        NavVM.RaiseLevelChanged();
        Shell.Current.GoToAsync("///main", true);
    }
}
