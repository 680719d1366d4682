using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Markup.Xaml;
using Avalonia.Styling;

namespace ColorPicker.AvaloniaUI.Templates;

public class VelnovioPerfectColorPickerTheme : Styles
{
    public VelnovioPerfectColorPickerTheme()
    {
        // Fills this instance from the paired axaml file; without it, the theme stays empty.
        AvaloniaXamlLoader.Load(this);
    }
}
