using Avalonia.Controls.Chrome;

namespace BrivaRo.Avalonia.Controls;

/// <summary>
/// The title bar of a window that extends its client area into the decorations: Avalonia's
/// TitleBar, which attaches its caption buttons to the window and takes :fullscreen with it,
/// under the look that BrivaRoimpleTheme gives it.
/// </summary>
public class HostWindowTitleBar : TitleBar
{
}
