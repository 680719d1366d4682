using System;
using Avalonia.Controls.Chrome;

namespace BrivaRo.Avalonia.Controls;

/// <summary>
/// The caption buttons of a HostWindowTitleBar; they keep the base theme's look.
/// </summary>
public class HostWindowCaptionButtons : CaptionButtons
{
    protected override Type StyleKeyOverride => typeof(CaptionButtons);
}
