/*
 * Starts a desktop app whose window extends its client area into the decorations. The window holds
 * a panel with one dockable region and the dock theme's title bar, and the region presents a stack
 * with a button that switches the window to full screen.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Themes.Fluent;
using BrivaRo.Avalonia;
using BrivaRo.Avalonia.Controls;

// An app's part and no more: a window drawn into its decorations, with the dock theme's title bar
// and one region.
AppBuilder.Configure<ExampleApp>().UsePlatformDetect().WithInterFont().StartWithClassicDesktopLifetime(args);

public class ExampleApp : Application
{
    public override void Initialize()
    {
        Styles.Add(new FluentTheme());
        // Added after the Fluent theme, so where both style the same thing, this theme's styles
        // win.
        Styles.Add(new BrivaRoimpleTheme());
    }

    public override void OnFrameworkInitializationCompleted()
    {
        var window = new Window
        {
            Title = "Dock theme",
            Width = 500,
            Height = 300,
            ExtendClientAreaToDecorationsHint = true,
        };
        var fullScreen = new Button { Content = "Full screen", HorizontalAlignment = HorizontalAlignment.Center };
        fullScreen.Click += (_, _) => window.WindowState = WindowState.FullScreen;
        window.Content = new Panel
        {
            Children =
            {
                new DockableAreaRegion
                {
                    // The top margin keeps the region's border down from the top edge, where the
                    // title bar sits. The title bar comes later in the panel, so it draws on top.
                    Margin = new Thickness(10, 40, 10, 10),
                    BorderBrush = Brushes.Gray,
                    BorderThickness = new Thickness(1),
                    Root = new StackPanel
                    {
                        VerticalAlignment = VerticalAlignment.Center,
                        Children = { new TextBlock { Text = "The region's root", HorizontalAlignment = HorizontalAlignment.Center }, fullScreen },
                    },
                },
                new HostWindowTitleBar(),
            },
        };
        ((IClassicDesktopStyleApplicationLifetime)ApplicationLifetime).MainWindow = window;
        base.OnFrameworkInitializationCompleted();
    }
}
