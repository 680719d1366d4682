using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Styling;
using ColorPicker.UIExtensions;

namespace ColorPicker.AvaloniaUI.Templates;
/// <summary>
/// Type named by x:Class in SimpleColorPickerTheme.axaml; it adds no members.
/// </summary>
public partial class SimpleColorPickerTheme : Styles
{
}
