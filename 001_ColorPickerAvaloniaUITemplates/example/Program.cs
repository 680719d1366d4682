/*
 * Starts a desktop app whose one window stacks two panels, each showing the colour picker controls
 * under one theme. Initialize adds the base simple theme and an app-level thumb theme. The window
 * is built once the framework is ready, and the Slider helper gives the second panel's sliders
 * their range, caps and gradient. The second panel also takes a slider control theme and a text
 * box flyout out of its theme's Resources by key and casts them, so those keys must hold those
 * types.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Themes.Simple;
using ColorPicker.AvaloniaUI.Templates;
using ColorPicker.UIExtensions;

// An app's part and no more: one window with the sliders and the text box under the two themes.
AppBuilder.Configure<ExampleApp>().UsePlatformDetect().WithInterFont().StartWithClassicDesktopLifetime(args);

public class ExampleApp : Application
{
    public override void Initialize()
    {
        Styles.Add(new SimpleTheme());
        // The slider template takes its thumb's look from the app, under this key.
        Resources.Add("SliderThumbHorizontalDefault", new ControlTheme(typeof(Thumb))
        {
            Setters = { new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<Thumb>((_, _) => new Ellipse { Fill = Brushes.White, Stroke = Brushes.Black, StrokeThickness = 2 })) },
        });
    }

    public override void OnFrameworkInitializationCompleted()
    {
        var simple = new StackPanel { Margin = new Thickness(20), Spacing = 10 };
        // Styles added to a panel reach only its descendants, so each panel shows its controls
        // under its own theme.
        simple.Styles.Add(new SimpleColorPickerTheme());
        simple.Children.Add(new TextBlock { Text = "SimpleColorPickerTheme" });
        simple.Children.Add(new PreviewColorSlider());

        var velnovio = new StackPanel { Margin = new Thickness(20), Spacing = 10 };
        var theme = new VelnovioPerfectColorPickerTheme();
        velnovio.Styles.Add(theme);
        velnovio.Children.Add(new TextBlock { Text = "VelnovioPerfectColorPickerTheme" });
        // HsvColorSlider is accepted where a PreviewColorSlider is expected, so it derives from
        // it. It gets its look from the theme's styles, while the slider below is handed the
        // theme's control theme directly.
        velnovio.Children.Add(Slider(new HsvColorSlider(), Colors.Red, Colors.Lime, Colors.Blue));
        velnovio.Children.Add(Slider(new PreviewColorSlider { Theme = (ControlTheme)theme.Resources["PreviewColorSliderTemplate"] }, Colors.Black, Colors.Gray, Colors.White));
        velnovio.Children.Add(new TextBox { Text = "Right-click to cut, copy or paste", ContextFlyout = (MenuFlyout)theme.Resources["TextBoxContextFlyout"] });

        ((IClassicDesktopStyleApplicationLifetime)ApplicationLifetime).MainWindow = new Window
        {
            Title = "Colour picker themes",
            Width = 400,
            Height = 320,
            Content = new StackPanel { Children = { simple, velnovio } },
        };
        base.OnFrameworkInitializationCompleted();
    }

    private static PreviewColorSlider Slider(PreviewColorSlider slider, Color left, Color middle, Color right)
    {
        slider.Maximum = 100;
        slider.Value = 30;
        slider.LeftCapColor = new SolidColorBrush(left);
        slider.RightCapColor = new SolidColorBrush(right);
        // The start point is left at its default, so ending at (1, 0) relative makes the gradient
        // run across the width. With red, lime and blue, lime sits at the middle.
        slider.Background = new LinearGradientBrush
        {
            EndPoint = new RelativePoint(1, 0, RelativeUnit.Relative),
            GradientStops = { new GradientStop(left, 0), new GradientStop(middle, 0.5), new GradientStop(right, 1) },
        };
        return slider;
    }
}
