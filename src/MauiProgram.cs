/*
 * Configures the MAUI app with the App class, the Community Toolkit and two font aliases. It
 * registers App as transient, and AppMainPage plus the device and graphics service implementations
 * as singletons, in the dependency container.
 */
using CommunityToolkit.Maui;
using PrinceStars;
using PrinceStars.Platforms;

namespace HotNewsUpdates;

public static class MauiProgram
{
	public static MauiApp CreateMauiApp()
	{
		var builder = MauiApp.CreateBuilder();
		builder
			.UseMauiApp<App>()
			.UseMauiCommunityToolkit()
			.ConfigureFonts(fonts =>
			{
				fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
				fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
			});
        builder.Services.AddTransient<App>();
        builder.Services.AddSingleton<AppMainPage>();
        builder.Services.AddSingleton<IDeviceServices, DeviceServices>();
        builder.Services.AddSingleton<IGraphicsServices, GraphicsServices>();
        return builder.Build();
	}
}
