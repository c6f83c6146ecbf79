/*
 * Shell page whose content comes from its XAML, through InitializeComponent.
 */
namespace BeARich;

public partial class AppShell : Shell
{
	public AppShell()
	{
		InitializeComponent();
	}
}
