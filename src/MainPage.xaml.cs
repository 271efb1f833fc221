/*
 * Main page whose content comes from its XAML, loaded by InitializeComponent.
 */
namespace GalneVel;

public partial class MainPage : ContentPage
{
	public MainPage()
	{
		InitializeComponent();
	}
}
