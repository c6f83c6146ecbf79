/*
 * Fills the high-score page from MainVM's static getters each time it appears, so the figures are
 * never stale. The first pair is for the level of the most recently created MainVM, and the next
 * three pairs are for Easy, Medium and Hard.
 */
using BeARich.ViewModels;

namespace BeARich.Views;

public partial class HighScore : ContentPage
{
    public HighScore()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        LevelAverage.Text = MainVM.GetScoreAverage();
        LevelTotal.Text = MainVM.GetScoreTotal();
        EasyAverage.Text = MainVM.GetEasyScoreAverage();
        EasyTotal.Text = MainVM.GetEasyScoreTotal();
        MediumAverage.Text = MainVM.GetMediumScoreAverage();
        MediumTotal.Text = MainVM.GetMediumScoreTotal();
        HardAverage.Text = MainVM.GetHardScoreAverage();
        HardTotal.Text = MainVM.GetHardScoreTotal();
    }

    /// <summary>
    /// Returning true consumes the press, so the animated route to main is the only effect.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        Shell.Current.GoToAsync("///main", true);
        return true;
    }
}
