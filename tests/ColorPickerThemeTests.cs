/*
 * Headless UI tests for the two colour picker themes. Each test puts content into a window styled
 * by one theme, then shows and lays it out so templates are applied. It then checks the visual
 * tree, the theme's resources, the text box flyout's clipboard commands or how the slider's thumb
 * follows its value. The flyout tests expect its items in the order cut, copy, paste.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Headless.XUnit;
using Avalonia.Input.Platform;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.VisualTree;
using ColorPicker.AvaloniaUI.Templates;
using ColorPicker.UIExtensions;
using Xunit;

namespace Libraries.Tests;

public class ColorPickerThemeTests
{
    /// <summary>
    /// The theme goes into the window's own Styles, and showing plus a layout pass applies the
    /// templates, so visual descendants exist when the caller looks for them.
    /// </summary>
    private static Window Show(Styles theme, Control content)
    {
        var window = new Window { Width = 300, Height = 200 };
        window.Styles.Add(theme);
        window.Content = content;
        window.Show();
        window.UpdateLayout();
        return window;
    }

    [AvaloniaFact]
    public void SimpleTheme_templates_every_preview_slider_with_two_ellipses_and_a_focus_style()
    {
        var slider = new PreviewColorSlider();
        var window = Show(new SimpleColorPickerTheme(), slider);

        Assert.Equal(2, slider.GetVisualDescendants().OfType<Ellipse>().Count());
        // Looked up by type, this is the default control theme the slider picks up; its focus look
        // lives in a nested style.
        var theme = (ControlTheme)window.FindResource(typeof(PreviewColorSlider))!;
        Assert.Contains(theme.Children.OfType<Style>(), s => s.Selector!.ToString().Contains(":focus"));
    }

    [AvaloniaFact]
    public void VelnovioTheme_gives_the_colour_picker_resources()
    {
        var window = Show(new VelnovioPerfectColorPickerTheme(), new Border());

        Assert.Equal(Color.Parse("#FF202020"), window.FindResource("ColorPickerBackgroundColor"));
        Assert.Equal(new Thickness(1), window.FindResource("ColorPickerBorderThickness"));
        Assert.Equal(new CornerRadius(5), window.FindResource("ColorPickerControlRadius"));
    }

    [AvaloniaFact]
    public void Colours_resolve_per_theme_variant_and_fall_back_to_the_default_dictionary()
    {
        var window = Show(new VelnovioPerfectColorPickerTheme(), new Border());

        // Asking for the Light variant gives a different background than the plain lookup in the
        // test above.
        Assert.Equal(Color.Parse("#FFFFFFFF"), window.FindResource(ThemeVariant.Light, "ColorPickerBackgroundColor"));
        Assert.Equal(Color.Parse("#FF5FAD65"), window.FindResource(ThemeVariant.Light, "ColorPickerSelectedColor"));
    }

    private static (TextBox, IReadOnlyList<MenuItem>) OpenTextBoxFlyout(string text, int selectionStart, int selectionEnd)
    {
        var textBox = new TextBox { Text = text };
        var window = Show(new VelnovioPerfectColorPickerTheme(), textBox);
        var flyout = (MenuFlyout)window.FindResource("TextBoxContextFlyout")!;
        textBox.ContextFlyout = flyout;
        textBox.Focus();
        textBox.SelectionStart = selectionStart;
        textBox.SelectionEnd = selectionEnd;
        flyout.ShowAt(textBox);
        // Cast throws unless every flyout item is a MenuItem.
        var items = flyout.Items.Cast<MenuItem>().ToList();
        return (textBox, items);
    }

    private static void Click(MenuItem item)
    {
        // A disabled item fails the test instead of running a command the menu would block. The
        // command runs directly with its parameter, not through a pointer click.
        Assert.True(item.IsEffectivelyEnabled);
        item.Command!.Execute(item.CommandParameter);
    }

    /// <summary>
    /// The async clipboard read is blocked on, so the text is there before the assertion.
    /// </summary>
    private static string ClipboardText(TextBox textBox) =>
        TopLevel.GetTopLevel(textBox)!.Clipboard!.TryGetTextAsync().GetAwaiter().GetResult();

    [AvaloniaFact]
    public void TextBox_flyout_copies_the_selection_of_its_text_box()
    {
        // Characters 6 to 11 of "hello world" are "world", and copying leaves the text as it was.
        var (textBox, items) = OpenTextBoxFlyout("hello world", 6, 11);

        Click(items[1]);

        Assert.Equal("world", ClipboardText(textBox));
        Assert.Equal("hello world", textBox.Text);
    }

    [AvaloniaFact]
    public void TextBox_flyout_cuts_and_pastes_through_its_own_items()
    {
        var (textBox, items) = OpenTextBoxFlyout("hello world", 0, 6);

        Click(items[0]);
        Assert.Equal("world", textBox.Text);
        Assert.Equal("hello ", ClipboardText(textBox));

        // Cutting characters 0 to 6 leaves "world", whose end is index 5, so pasting there appends
        // "hello" with its trailing space.
        textBox.CaretIndex = 5;
        Click(items[2]);
        Assert.Equal("worldhello ", textBox.Text);
    }

    [AvaloniaFact]
    public void VelnovioTheme_registers_the_slider_template_and_the_hsv_slider_theme_on_it()
    {
        var theme = new VelnovioPerfectColorPickerTheme();
        // The preview slider is given the template by key, while the HSV slider takes it through
        // the theme's styles. SingleOrDefault fails if either has more than one Track.
        var preview = new PreviewColorSlider { Theme = (ControlTheme)theme.Resources["PreviewColorSliderTemplate"]! };
        var hsv = new HsvColorSlider();
        Show(theme, new StackPanel { Children = { preview, hsv } });

        Assert.NotNull(preview.GetVisualDescendants().OfType<Track>().SingleOrDefault());
        Assert.NotNull(hsv.GetVisualDescendants().OfType<Track>().SingleOrDefault());
    }

    [AvaloniaFact]
    public void Hsv_slider_shows_its_brushes_and_its_thumb_follows_value()
    {
        var left = Brushes.Red;
        var right = Brushes.Blue;
        var strip = new LinearGradientBrush();
        var slider = new HsvColorSlider { LeftCapColor = left, RightCapColor = right, Background = strip, Maximum = 100, Value = 25 };
        Show(new VelnovioPerfectColorPickerTheme(), slider);

        var backgrounds = slider.GetVisualDescendants().OfType<Border>().Select(b => b.Background).ToList();
        Assert.Contains(left, backgrounds);
        Assert.Contains(right, backgrounds);
        Assert.Contains(strip, backgrounds);
        var track = slider.GetVisualDescendants().OfType<Track>().Single();
        var thumb = track.Thumb!;
        var atQuarter = thumb.Bounds.Center.X / track.Bounds.Width;
        slider.Value = 75;
        slider.UpdateLayout();
        // The thumb centre sits at half a thumb plus (track minus thumb) times the fraction.
        // Moving from 25 to 75 therefore adds half of (track minus thumb) over the track's width,
        // which beats 0.4 only if the thumb is under a fifth of that width.
        Assert.True(thumb.Bounds.Center.X / track.Bounds.Width > atQuarter + 0.4);
    }
}
