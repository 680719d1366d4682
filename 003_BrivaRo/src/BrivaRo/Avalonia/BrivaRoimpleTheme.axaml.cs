/*
 * Loads the theme's XAML into this Styles instance when it is constructed.
 */
using Avalonia;
using Avalonia.Markup.Xaml;
using Avalonia.Styling;

namespace BrivaRo.Avalonia;

public partial class BrivaRoimpleTheme : Styles
{
    public BrivaRoimpleTheme() => AvaloniaXamlLoader.Load(this);
}
