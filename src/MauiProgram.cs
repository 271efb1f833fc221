/*
 * Configures the MAUI app and fonts, loads saved Fortnite versions, and starts the HTTP server
 * before building.
 */
using Microsoft.Extensions.Logging;
using GalneVel.HTTPServerV2;

namespace GalneVel;

public static class MauiProgram
{
	public static MauiApp CreateMauiApp()
	{
		var builder = MauiApp.CreateBuilder();
		builder
			.UseMauiApp<App>()
			.ConfigureFonts(fonts =>
			{
				fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
			});

        // Throws during startup if the versions file cannot be read.
        Settings.LoadFortniteVersions();

        // Start the server
        HTTPServerV2.HTTPServerV2.Start();
        
		return builder.Build();
	}
}
