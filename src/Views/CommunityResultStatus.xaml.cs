using BeARich.ViewModels;

namespace BeARich.Views;

public partial class CommunityResultStatus : ContentPage
{
    public CommunityResultStatus()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Shows the audience's answer that the game page put in ResultVM.CommResults, A to D.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
        ResultA.Text = $"A: {ResultVM.CommResults[0]}%";
        ResultB.Text = $"B: {ResultVM.CommResults[1]}%";
        ResultC.Text = $"C: {ResultVM.CommResults[2]}%";
        ResultD.Text = $"D: {ResultVM.CommResults[3]}%";
    }

    private void Cont_Tapped(object sender, TappedEventArgs e)
    {
        Shell.Current.GoToAsync("///main");
    }

    protected override bool OnBackButtonPressed()
    {
        Shell.Current.GoToAsync("///main");
        return true;
    }
}
