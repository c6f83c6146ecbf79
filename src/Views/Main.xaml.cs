/*
 * Drives the quiz question page. On every appearance it refreshes the question text, option texts
 * and font sizes, the progress highlight, the level name and the lifeline buttons from a MainVM.
 * That MainVM is rebuilt when NavVM raises LevelChanged or flags a finished level. Every answer
 * click or tap goes through one handler per option: it plays a click, passes the option's
 * displayed text to AddAnswer, stores the outcome in the static ResultVM, advances QuestionNumber
 * and opens the result route. State moves between pages only through static members of NavVM,
 * ResultVM and MainVM, so other pages must set those flags before this page appears again.
 */
using BeARich.Models;
using BeARich.ViewModels;
using Plugin.Maui.Audio;
using System;
using System.Linq;


namespace BeARich.Views;

public partial class Main : ContentPage
{
    /// <summary>
    /// Replaced, not updated, in the constructor, on LevelChanged and in OnAppearing when
    /// IsLevelFinished is set. The replaced instance is then dropped together with whatever it
    /// held.
    /// </summary>
    MainVM VM;
    IAudioPlayer TapAudioPlayer;
    /// <summary>
    /// The question the fifty-fifty lifeline was used on. OnAppearing compares it with
    /// CurrentQuestion and leaves the blanked option texts alone while they match. It is cleared
    /// once a different question is shown.
    /// </summary>
    Question FiftyQuestion;
    public Main()
    {
        InitializeComponent();
        // NextGameMode is read at construction time. The two static event subscriptions let other
        // pages swap the VM or mark community help as used without holding a reference to this
        // page.
        VM = new MainVM(NavVM.NextGameMode);
        NavVM.LevelChanged += NavVM_LevelChanged;
        NavVM.HelpUsed += NavVM_HelpUsed;
    }

    private void NavVM_HelpUsed(object sender, EventArgs e)
    {
        // Only the current VM instance gets the flag. OnAppearing reads it to disable the Help
        // button; a VM built later by NavVM_LevelChanged does not get this assignment.
        VM.IsCommHelpUsed = true;
    }

    private void NavVM_LevelChanged(object sender, EventArgs e)
    {
        // Uses whatever NextGameMode holds when the event fires. The page's labels are not
        // refreshed until the next OnAppearing.
        VM = new MainVM(NavVM.NextGameMode);
    }

    protected async override void OnAppearing()
    {
        base.OnAppearing();
		// A new player is created from the packaged click.mp3 on every appearance, and the previous
		// one is disposed; PlayTapSound plays nothing until TapAudioPlayer is assigned here.
		var filestream = await FileSystem.OpenAppPackageFileAsync("click.mp3");
		TapAudioPlayer?.Dispose();
		TapAudioPlayer = AudioManager.Current.CreatePlayer(filestream);
        // HandleAnswerX sets this after a correct answer on the last question. It is cleared
        // before the rebuild so that the fresh VM is created only once per finished level.
        if (NavVM.IsLevelFinished)
        {
            NavVM.IsLevelFinished = false;
            VM = new MainVM(NavVM.NextGameMode);
        }
        QuestionText.Text = VM.CurrentQuestion.question;
        ScoreValue.Text = VM.Score;

        // Font size follows answer length: short gives 20, long gives 14, anything else gives 18.
        // If both flags were true, the short case wins because it is checked first.
        if (VM.CurrentQuestion.AreShortAnswers)
        {
            LabelA.FontSize = 20;
            OptionA.FontSize = 20;
            LabelB.FontSize = 20;
            OptionB.FontSize = 20;
            LabelC.FontSize = 20;
            OptionC.FontSize = 20;
            LabelD.FontSize = 20;
            OptionD.FontSize = 20;
        }
        else if (VM.CurrentQuestion.AreLongAnswers)
        {
            LabelA.FontSize = 14;
            OptionA.FontSize = 14;
            LabelB.FontSize = 14;
            OptionB.FontSize = 14;
            LabelC.FontSize = 14;
            OptionC.FontSize = 14;
            LabelD.FontSize = 14;
            OptionD.FontSize = 14;
        }
        else
        {
            LabelA.FontSize = 18;
            OptionA.FontSize = 18;
            LabelB.FontSize = 18;
            OptionB.FontSize = 18;
            LabelC.FontSize = 18;
            OptionC.FontSize = 18;
            LabelD.FontSize = 18;
            OptionD.FontSize = 18;
        }
        // The options of the question that fifty-fifty was used on are still on the page, blanked.
        if (VM.CurrentQuestion != FiftyQuestion)
        {
            FiftyQuestion = null;
            OptionA.Text = VM.CurrentQuestion.OptionA;
            OptionB.Text = VM.CurrentQuestion.OptionB;
            OptionC.Text = VM.CurrentQuestion.OptionC;
            OptionD.Text = VM.CurrentQuestion.OptionD;
        }
        // Buttons mirror the VM's lifeline flags. The IsTryAgain block below overrides both to
        // enabled after Reset, whatever Reset does to those flags.
        Fifty.IsEnabled = !VM.IsFiftyUsed;
        Help.IsEnabled = !VM.IsCommHelpUsed;
        if (NavVM.IsTryAgain)
        {
            NavVM.IsTryAgain = false;
            VM.Reset();
            Fifty.IsEnabled = true;
            Help.IsEnabled = true;
        }
        // Exactly one of the ten progress labels turns green and the rest turn white. For example,
        // QuestionNumber 3 colours QuestionNum3. A value outside 1–10 matches no case, so every
        // label keeps its previous colour.
        switch(VM.QuestionNumber)
        {
            case 1:
                QuestionNum1.TextColor = Color.FromArgb("#22F437");
                QuestionNum2.TextColor = Colors.White;
                QuestionNum3.TextColor = Colors.White;
                QuestionNum4.TextColor = Colors.White;
                QuestionNum5.TextColor = Colors.White;
                QuestionNum6.TextColor = Colors.White;
                QuestionNum7.TextColor = Colors.White;
                QuestionNum8.TextColor = Colors.White;
                QuestionNum9.TextColor = Colors.White;
                QuestionNum10.TextColor = Colors.White;
                break;
            case 2:
                QuestionNum1.TextColor = Colors.White;
                QuestionNum2.TextColor = Color.FromArgb("#22F437");
                QuestionNum3.TextColor = Colors.White;
                QuestionNum4.TextColor = Colors.White;
                QuestionNum5.TextColor = Colors.White;
                QuestionNum6.TextColor = Colors.White;
                QuestionNum7.TextColor = Colors.White;
                QuestionNum8.TextColor = Colors.White;
                QuestionNum9.TextColor = Colors.White;
                QuestionNum10.TextColor = Colors.White;
                break;
            case 3:
                QuestionNum1.TextColor = Colors.White;
                QuestionNum2.TextColor = Colors.White;
                QuestionNum3.TextColor = Color.FromArgb("#22F437");
                QuestionNum4.TextColor = Colors.White;
                QuestionNum5.TextColor = Colors.White;
                QuestionNum6.TextColor = Colors.White;
                QuestionNum7.TextColor = Colors.White;
                QuestionNum8.TextColor = Colors.White;
                QuestionNum9.TextColor = Colors.White;
                QuestionNum10.TextColor = Colors.White;
                break;
            case 4:
                QuestionNum1.TextColor = Colors.White;
                QuestionNum2.TextColor = Colors.White;
                QuestionNum3.TextColor = Colors.White;
                QuestionNum4.TextColor = Color.FromArgb("#22F437");
                QuestionNum5.TextColor = Colors.White;
                QuestionNum6.TextColor = Colors.White;
                QuestionNum7.TextColor = Colors.White;
                QuestionNum8.TextColor = Colors.White;
                QuestionNum9.TextColor = Colors.White;
                QuestionNum10.TextColor = Colors.White;
                break;
            case 5:
                QuestionNum1.TextColor = Colors.White;
                QuestionNum2.TextColor = Colors.White;
                QuestionNum3.TextColor = Colors.White;
                QuestionNum4.TextColor = Colors.White;
                QuestionNum5.TextColor = Color.FromArgb("#22F437");
                QuestionNum6.TextColor = Colors.White;
                QuestionNum7.TextColor = Colors.White;
                QuestionNum8.TextColor = Colors.White;
                QuestionNum9.TextColor = Colors.White;
                QuestionNum10.TextColor = Colors.White;
                break;
            case 6:
                QuestionNum1.TextColor = Colors.White;
                QuestionNum2.TextColor = Colors.White;
                QuestionNum3.TextColor = Colors.White;
                QuestionNum4.TextColor = Colors.White;
                QuestionNum5.TextColor = Colors.White;
                QuestionNum6.TextColor = Color.FromArgb("#22F437");
                QuestionNum7.TextColor = Colors.White;
                QuestionNum8.TextColor = Colors.White;
                QuestionNum9.TextColor = Colors.White;
                QuestionNum10.TextColor = Colors.White;
                break;
            case 7:
                QuestionNum1.TextColor = Colors.White;
                QuestionNum2.TextColor = Colors.White;
                QuestionNum3.TextColor = Colors.White;
                QuestionNum4.TextColor = Colors.White;
                QuestionNum5.TextColor = Colors.White;
                QuestionNum6.TextColor = Colors.White;
                QuestionNum7.TextColor = Color.FromArgb("#22F437");
                QuestionNum8.TextColor = Colors.White;
                QuestionNum9.TextColor = Colors.White;
                QuestionNum10.TextColor = Colors.White;
                break;
            case 8:
                QuestionNum1.TextColor = Colors.White;
                QuestionNum2.TextColor = Colors.White;
                QuestionNum3.TextColor = Colors.White;
                QuestionNum4.TextColor = Colors.White;
                QuestionNum5.TextColor = Colors.White;
                QuestionNum6.TextColor = Colors.White;
                QuestionNum7.TextColor = Colors.White;
                QuestionNum8.TextColor = Color.FromArgb("#22F437");
                QuestionNum9.TextColor = Colors.White;
                QuestionNum10.TextColor = Colors.White;
                break;
            case 9:
                QuestionNum1.TextColor = Colors.White;
                QuestionNum2.TextColor = Colors.White;
                QuestionNum3.TextColor = Colors.White;
                QuestionNum4.TextColor = Colors.White;
                QuestionNum5.TextColor = Colors.White;
                QuestionNum6.TextColor = Colors.White;
                QuestionNum7.TextColor = Colors.White;
                QuestionNum8.TextColor = Colors.White;
                QuestionNum9.TextColor = Color.FromArgb("#22F437");
                QuestionNum10.TextColor = Colors.White;
                break;
            case 10:
                QuestionNum1.TextColor = Colors.White;
                QuestionNum2.TextColor = Colors.White;
                QuestionNum3.TextColor = Colors.White;
                QuestionNum4.TextColor = Colors.White;
                QuestionNum5.TextColor = Colors.White;
                QuestionNum6.TextColor = Colors.White;
                QuestionNum7.TextColor = Colors.White;
                QuestionNum8.TextColor = Colors.White;
                QuestionNum9.TextColor = Colors.White;
                QuestionNum10.TextColor = Color.FromArgb("#22F437");
                break;
        };
        // Mode is static on MainVM, not read from the VM instance. A value other than the three
        // listed leaves LevelValue unchanged.
        switch (MainVM.Mode)
        {
            case GameMode.Easy:
                LevelValue.Text = "Easy";
                break;
            case GameMode.Medium:
                LevelValue.Text = "Medium";
                break;
            case GameMode.Hard:
                LevelValue.Text = "Hard";
                break;
        };

    }

    /// <summary>
    /// The /// prefix makes these absolute Shell routes. The returned task is not awaited, so the
    /// handler returns before navigation completes.
    /// </summary>
    private void Score_Clicked(object sender, EventArgs e)
    {
        Shell.Current.GoToAsync("///highscore", true);
    }

    private void Change_Clicked(object sender, EventArgs e)
    {
        Shell.Current.GoToAsync("///menu", true);
    }

    private void Fifty_Clicked(object sender, EventArgs e)
    {
        // The button is disabled and the question recorded before any option is blanked, so
        // OnAppearing will not restore the options.
        Fifty.IsEnabled = false;
        VM.IsFiftyUsed = true;
        FiftyQuestion = VM.CurrentQuestion;
        var FiftyOptions = VM.CurrentQuestion.HideFifty();
        // HideFifty returns two indices, 0–3 for options A–D, and each one blanks the matching
        // option's text. An index outside 0–3 blanks nothing. If both indices are equal, only one
        // option is blanked.
        switch(FiftyOptions.Item1)
        {
            case 0:
                OptionA.Text = string.Empty;
                break;
            case 1:
                OptionB.Text = string.Empty;
                break;
            case 2:
                OptionC.Text = string.Empty;
                break;
            case 3:
                OptionD.Text = string.Empty;
                break;
        }
        switch (FiftyOptions.Item2)
        {
            case 0:
                OptionA.Text = string.Empty;
                break;
            case 1:
                OptionB.Text = string.Empty;
                break;
            case 2:
                OptionC.Text = string.Empty;
                break;
            case 3:
                OptionD.Text = string.Empty;
                break;
        }
    }

    private void Help_Clicked(object sender, EventArgs e)
    {
        // The community results are copied into the static ResultVM before navigation so the
        // details page can read them. IsCommHelpUsed is not set here; it is set only through
        // NavVM_HelpUsed.
        ResultVM.CommResults = VM.CurrentQuestion.CommHelp().ToList();
        Shell.Current.GoToAsync("///commdetails", true);

    }

    private void Settings_Clicked(object sender, EventArgs e)
    {
        Shell.Current.GoToAsync("///settings", true);
    }

    /// <summary>
    /// Click and tap handlers for the same option call the same HandleAnswerX method, so a button
    /// press and a gesture on the option row behave identically.
    /// </summary>
    private void AnswerA_Clicked(object sender, EventArgs e)
    {
        HandleAnswerA();
    }

    private void AnswerB_Clicked(object sender, EventArgs e)
    {
        HandleAnswerB();
    }

    private void AnswerC_Clicked(object sender, EventArgs e)
    {
        HandleAnswerC();
    }

    private void AnswerD_Clicked(object sender, EventArgs e)
    {
        HandleAnswerD();
    }

    private async void AnswerA_Tapped(object sender, TappedEventArgs e)
	{
        HandleAnswerA();
    }

	private async void AnswerB_Tapped(object sender, TappedEventArgs e)
	{
        HandleAnswerB();
    }
    
	private async void AnswerC_Tapped(object sender, TappedEventArgs e)
	{
        HandleAnswerC();
    }
	private async void AnswerD_Tapped(object sender, TappedEventArgs e)
	{
        HandleAnswerD();
    }

    /// <summary>
    /// Submits the displayed text of OptionA, not a stored option value. After fifty-fifty, a
    /// blanked option therefore submits an empty string.
    /// </summary>
    void HandleAnswerA()
    {
        PlayTapSound();
        // The AddAnswer result goes into the static ResultVM.IsWin, which the result page reads
        // after navigation.
        ResultVM.IsWin = VM.AddAnswer(OptionA.Text);
        if (ResultVM.IsWin)
        {
            // Written on every correct answer. A correct answer that is not on the last question
            // therefore stores false. A correct last answer stores true and also calls Win.
            NavVM.IsLevelFinished = VM.IsLastQuestion;
            if (VM.IsLastQuestion)
            {
                VM.Win();
            }
        }
        else
        {
            // A wrong answer resets the VM. QuestionNumber is still incremented afterwards, so it
            // ends one above whatever value Reset leaves.
            VM.Reset();
        }
        // Incremented for both outcomes before navigating. For example, question 4 answered
        // correctly makes the next appearance highlight QuestionNum5.
        VM.QuestionNumber += 1;
        Shell.Current.GoToAsync("///result", true);
    }

    /// <summary>
    /// Same flow as HandleAnswerA, submitting OptionB's displayed text.
    /// </summary>
    void HandleAnswerB()
    {
        PlayTapSound();
        ResultVM.IsWin = VM.AddAnswer(OptionB.Text);
        if (ResultVM.IsWin)
        {
            NavVM.IsLevelFinished = VM.IsLastQuestion;
            if (VM.IsLastQuestion)
            {
                VM.Win();
            }
        }
        else
        {
            VM.Reset();
        }
        VM.QuestionNumber += 1;
        Shell.Current.GoToAsync("///result", true);

    }

    /// <summary>
    /// Same flow as HandleAnswerA, submitting OptionC's displayed text.
    /// </summary>
    void HandleAnswerC()
    {
        PlayTapSound();
        ResultVM.IsWin = VM.AddAnswer(OptionC.Text);
        if (ResultVM.IsWin)
        {
            NavVM.IsLevelFinished = VM.IsLastQuestion;
            if (VM.IsLastQuestion)
            {
                VM.Win();
            }
        }
        else
        {
            VM.Reset();
        }
        VM.QuestionNumber += 1;
        Shell.Current.GoToAsync("///result", true);
    }

    /// <summary>
    /// Same flow as HandleAnswerA, submitting OptionD's displayed text.
    /// </summary>
    void HandleAnswerD()
    {
        PlayTapSound();
        ResultVM.IsWin = VM.AddAnswer(OptionD.Text);
        if (ResultVM.IsWin)
        {
            NavVM.IsLevelFinished = VM.IsLastQuestion;
            if (VM.IsLastQuestion)
            {
                VM.Win();
            }
        }
        else
        {
            VM.Reset();
        }
        VM.QuestionNumber += 1;
        Shell.Current.GoToAsync("///result", true);
    }

    /// <summary>
    /// Saves the score and goes to the menu instead of the default back navigation. Returning true
    /// tells MAUI the press is handled.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        VM.SaveGameScore();
        Shell.Current.GoToAsync("///menu", true);
        return true;  
    }

	
    private void PlayTapSound()
    {
		// The "Sounds" preference defaults to true when it has never been stored, so the click
		// plays until sounds are turned off.
		if (Preferences.Default.Get("Sounds", true)) TapAudioPlayer?.Play();
	}
}
