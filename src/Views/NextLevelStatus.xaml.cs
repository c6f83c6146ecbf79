/*
 * Between-level page: Next advances the shared NavVM.NextGameMode one step and raises the
 * level-changed notification, while tapping continue or pressing back returns to the main route
 * with the mode unchanged.
 */
using BeARich.Models;
using BeARich.ViewModels;
namespace BeARich.Views;

public partial class NextLevelStatus : ContentPage
{
	public NextLevelStatus()
	{
		InitializeComponent();
	}

    private void Next_Clicked(object sender, EventArgs e)
    {
        // Easy becomes Medium and Medium becomes Hard; Hard has no case, so it stays Hard and no
        // notification is raised.
        switch (NavVM.NextGameMode)
        {
            case GameMode.Easy:
                NavVM.NextGameMode = GameMode.Medium;
                NavVM.RaiseLevelChanged();
                break;
            case GameMode.Medium:
                NavVM.NextGameMode = GameMode.Hard;
                NavVM.RaiseLevelChanged();
                break;
        }
        Shell.Current.GoToAsync("///main", true);
    }

    private async void Cont_Tapped(object sender, TappedEventArgs e)
    {
        Shell.Current.GoToAsync("///main", true);
    }
    protected override bool OnBackButtonPressed()
    {

        Shell.Current.GoToAsync("///main", true);

        // Returning true consumes the back press, so only the Shell navigation runs.
        return true;
    }

}
