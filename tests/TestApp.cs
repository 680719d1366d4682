using Avalonia;
using Avalonia.Headless;
using Avalonia.Themes.Simple;

[assembly: AvaloniaTestApplication(typeof(Libraries.Tests.TestApp))]

namespace Libraries.Tests;

/// <summary>
/// An app with Avalonia's simple theme, into which each test loads the theme under test as an app
/// does.
/// </summary>
public class TestApp : Application
{
    public override void Initialize() => Styles.Add(new SimpleTheme());

    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<TestApp>().UseHeadless(new AvaloniaHeadlessPlatformOptions());
}
