/*
 * Sets the main page, then starts the HTTP server on a background task that nothing awaits.
 */
namespace GalneVel;
using GalneVel.HTTPServerV2;
using System.Threading.Tasks;

public partial class App : Application
{
	public App()
	{
		InitializeComponent();

		MainPage = new MainPage();
        
        Task.Factory.StartNew(StartServerAsync);
    }
    
    public async Task StartServerAsync() {
        HTTPServerV2.HTTPServerV2.Start();
    } 
}
