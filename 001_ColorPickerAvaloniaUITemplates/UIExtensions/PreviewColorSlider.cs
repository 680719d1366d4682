using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace ColorPicker.UIExtensions;

/// <summary>
/// A slider whose template shows a colour preview between two caps, painted with LeftCapColor
/// and RightCapColor.
/// </summary>
public class PreviewColorSlider : Slider
{
    public static readonly StyledProperty<IBrush> LeftCapColorProperty =
        AvaloniaProperty.Register<PreviewColorSlider, IBrush>(nameof(LeftCapColor));

    public static readonly StyledProperty<IBrush> RightCapColorProperty =
        AvaloniaProperty.Register<PreviewColorSlider, IBrush>(nameof(RightCapColor));

    public IBrush LeftCapColor
    {
        get => GetValue(LeftCapColorProperty);
        set => SetValue(LeftCapColorProperty, value);
    }

    public IBrush RightCapColor
    {
        get => GetValue(RightCapColorProperty);
        set => SetValue(RightCapColorProperty, value);
    }
}
