using Avalonia;
using Avalonia.Controls.Primitives;

namespace BrivaRo.Avalonia.Controls;

/// <summary>
/// A region of the dock area; its template presents Root.
/// </summary>
public class DockableAreaRegion : TemplatedControl
{
    public static readonly StyledProperty<object> RootProperty =
        AvaloniaProperty.Register<DockableAreaRegion, object>(nameof(Root));

    public object Root
    {
        get => GetValue(RootProperty);
        set => SetValue(RootProperty, value);
    }
}
