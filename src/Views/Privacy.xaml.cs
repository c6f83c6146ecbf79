/*
 * Privacy notice: the link opens the policy in the system browser, and accepting saves a flag
 * before going to the menu route.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using System;
namespace BeARich.Views;

public partial class Privacy : ContentPage
{
	public Privacy()
	{
		InitializeComponent();
	}
    private async void Link_Tapped(object sender, TappedEventArgs e)
    {
        await Browser.Default.OpenAsync(new Uri("https://policy-site.example"));
    }
    private void Accept_Clicked(object sender, EventArgs e)
    {
        // Preferences persists this false value across launches; pressing back skips it.
        Preferences.Default.Set("ShowPrivacy", false);
        Shell.Current.GoToAsync("///menu", true);
    }
    protected override bool OnBackButtonPressed()
    {
        Shell.Current.GoToAsync("///menu", true);
        return true;
    }
}
