/*
 * Headless tests for the dock theme's title bar, its caption buttons, the region and the
 * converter. Show builds a window with the Fluent theme, then this theme, and an extended client
 * area. ShowTitleBar applies the templates the headless window would otherwise skip, and Settle
 * pumps render ticks and dispatcher jobs so transitions finish before transforms are read.
 */
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Layout;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.Themes.Fluent;
using Avalonia.VisualTree;
using BrivaRo.Avalonia;
using BrivaRo.Avalonia.Controls;
using BrivaRo.Avalonia.Converters;
using Xunit;

namespace Libraries.Tests;

public class DockThemeTests
{
    private static (Window, HostWindowCaptionButtons) ShowTitleBar(HostWindowTitleBar titleBar)
    {
        var window = Show(new Panel { Children = { titleBar } });
        // The headless window draws no decorations of its own, so the title bar hides itself and
        // is never laid out: its template is applied by hand.
        titleBar.ApplyTemplate();
        // Single needs exactly one caption buttons control. Its own template is applied next so
        // its buttons exist for lookup.
        var captionButtons = titleBar.GetVisualDescendants().OfType<HostWindowCaptionButtons>().Single();
        captionButtons.ApplyTemplate();
        return (window, captionButtons);
    }

    private static Window Show(Control content)
    {
        var window = new Window { Width = 400, Height = 300, ExtendClientAreaToDecorationsHint = true };
        window.Styles.Add(new FluentTheme());
        window.Styles.Add(new BrivaRoimpleTheme());
        window.Content = content;
        window.Show();
        window.UpdateLayout();
        return window;
    }

    private static void Settle()
    {
        // Lets the title bar's slide transition run to its end.
        for (var i = 0; i < 10; i++)
        {
            // Ten rounds of 40 ms give the transition about 400 ms of real time, each followed by
            // a render tick and the queued UI jobs. A longer transition would not finish.
            Thread.Sleep(40);
            AvaloniaHeadlessPlatform.ForceRenderTimerTick();
            Dispatcher.UIThread.RunJobs();
        }
    }

    [AvaloniaFact]
    public void Title_bar_has_caption_buttons_top_right_that_work_on_its_window()
    {
        var titleBar = new HostWindowTitleBar();
        var (window, captionButtons) = ShowTitleBar(titleBar);

        Assert.Equal("PART_CaptionButtons", captionButtons.Name);
        Assert.Equal((HorizontalAlignment.Right, VerticalAlignment.Top), (captionButtons.HorizontalAlignment, captionButtons.VerticalAlignment));
        var close = captionButtons.GetVisualDescendants().OfType<Button>().Single(b => b.Name == "PART_CloseButton");
        var closed = false;
        window.Closed += (_, _) => closed = true;
        // Raises Click directly, as the button would on a press. The window's Closed event shows
        // that the button acted on this window.
        close.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        Assert.True(closed);
    }

    [AvaloniaFact]
    public void Title_bar_takes_the_fullscreen_look_and_slides_in_under_the_pointer()
    {
        var titleBar = new HostWindowTitleBar();
        var (window, _) = ShowTitleBar(titleBar);
        var container = titleBar.GetVisualDescendants().OfType<Panel>().Single(p => p.Name == "PART_Container");

        window.WindowState = WindowState.FullScreen;
        Settle();
        Assert.Contains(":fullscreen", titleBar.Classes);
        Assert.Equal(window.FindResource("SystemAccentColor"), (titleBar.Background as ISolidColorBrush)?.Color);
        // M32 is the matrix's vertical translation. The container sits 30 units up while full
        // screen and returns to 0 under the pointer.
        Assert.Equal(-30, container.RenderTransform!.Value.M32);

        // A hidden title bar takes no pointer, so the pointer's coming over it is set by hand.
        ((IPseudoClasses)titleBar.Classes).Add(":pointerover");
        Settle();
        Assert.Equal(0, container.RenderTransform!.Value.M32);
    }

    [AvaloniaFact]
    public void Region_presents_its_root_inside_its_border()
    {
        var root = new TextBlock { Text = "root" };
        var region = new DockableAreaRegion { Root = root };
        Show(region);

        var presenter = region.GetVisualDescendants().OfType<ContentPresenter>().Single();
        Assert.IsType<Border>(presenter.GetVisualParent());
        Assert.Same(root, presenter.Child);
    }

    /// <summary>
    /// A plain Fact, because the converter needs no UI thread.
    /// </summary>
    [Fact]
    public void Converter_is_true_only_for_an_int_above_one_and_one_way()
    {
        var converter = new GreaterThanOneConverter();
        object Convert(object value) => converter.Convert(value, typeof(bool), null, CultureInfo.InvariantCulture);

        Assert.Equal(true, Convert(2));
        Assert.Equal(false, Convert(1));
        Assert.Equal(false, Convert(-3));
        // A boxed long 2 gives false, so only an int counts, not any number above one.
        Assert.Equal(false, Convert(2L));
        Assert.Equal(false, Convert(null));
        Assert.Throws<NotSupportedException>(() => converter.ConvertBack(true, typeof(int), null, CultureInfo.InvariantCulture));
    }
}
