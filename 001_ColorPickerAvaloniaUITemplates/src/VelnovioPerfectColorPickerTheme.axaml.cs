using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Markup.Xaml;
using Avalonia.Styling;
using ColorPicker.UIExtensions;

namespace ColorPicker.AvaloniaUI.Templates;

public partial class VelnovioPerfectColorPickerTheme : Styles
{
    public VelnovioPerfectColorPickerTheme()
    {
        // Fills this instance from the paired axaml file; without it, the theme stays empty.
        AvaloniaXamlLoader.Load(this);
        // The HSV slider's theme looks up the preview slider's template, so that one goes first.
        Resources.Add("PreviewColorSliderTemplate", new ControlTheme(typeof(PreviewColorSlider))
        {
            Setters = { new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<PreviewColorSlider>(BuildPreviewColorSliderContent)) }
        });
        Resources.Add(typeof(HsvColorSlider), BuildHsvColorSliderTheme());
    }
}
