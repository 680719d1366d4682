using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Styling;
using ColorPicker.UIExtensions;

namespace ColorPicker.AvaloniaUI.Templates;
/// <summary>
/// Type named by x:Class in SimpleColorPickerTheme.axaml; it adds only the constructor that loads it.
/// </summary>
public class SimpleColorPickerTheme : Styles
{
    public SimpleColorPickerTheme()
    {
        // Fills this instance from the paired axaml file; without it, the theme stays empty.
        AvaloniaXamlLoader.Load(this);
    }
}
