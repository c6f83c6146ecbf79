/*
 * Shows a fetched banner image or, failing that, a welcome layout. Each appearance calls
 * App.Banner.Request and shows welcome at once on false; the Finished handler subscribed in the
 * constructor later stops the animation and picks banner or welcome. Start moves on to privacy or
 * menu.
 */
namespace BeARich.Views;

public partial class BannerV : ContentPage
{
    public BannerV()
    {
        InitializeComponent();
        App.Banner.Finished += Banner_Finished;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        if (!await App.Banner.Request())
            ShowWelcome();
    }

    private void Banner_Finished(object _, EventArgs e)
    {
        Animation.IsVisible = false;
        Animation.IsAnimationEnabled = false;
        // A null or empty image source means no banner, so welcome is shown instead.
        if (App.Banner.Src is null || App.Banner.Src.IsEmpty)
            ShowWelcome();
        else
        {
            BackImg.IsVisible = false;
            BannerImg.Source = App.Banner.Src;
            WelcomeGrid.IsVisible = false;
            BannerImg.IsVisible = true;
        }
    }

    private async void Banner_Clicked(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(App.Banner.ClickUrl))
        {
            Uri uri = new(App.Banner.ClickUrl);
            await Browser.Default.OpenAsync(uri);
        }
        else
            ShowWelcome();
    }

    private void ShowWelcome()
    {
        BannerImg.IsVisible = false;
        BackImg.IsVisible = true;
        WelcomeGrid.IsVisible = true;
    }

    private void Next()
    {
        // ShowPrivacy defaults to true, so the privacy route is taken until false is stored.
        if (Preferences.Get("ShowPrivacy", true))
            Shell.Current.GoToAsync("///privacy");
        else
            Shell.Current.GoToAsync("///menu");
    }

    private void Start_Clicked(object sender, EventArgs e)
    {
        Next();
    }
}
