/*
 * Status page whose help button records help use through NavVM before routing to commresult, while
 * continue and the hardware back button both route to main.
 */
using BeARich.ViewModels;

namespace BeARich.Views;

public partial class CommunityDetailsStatus : ContentPage
{
    public CommunityDetailsStatus()
    {
        InitializeComponent();
    }

    private void Help_Clicked(object sender, EventArgs e)
    {
        NavVM.RaiseHelpUsed();
        Shell.Current.GoToAsync("///commresult");
    }

    private async void Cont_Tapped(object sender, TappedEventArgs e)
    {
        Shell.Current.GoToAsync("///main");
    }

    protected override bool OnBackButtonPressed()
    {
        Shell.Current.GoToAsync("///main");
        // Returning true consumes the back press.
        return true;
    }
}
