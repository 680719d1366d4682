namespace ColorPicker.UIExtensions;

/// <summary>
/// A PreviewColorSlider for a hue, saturation or value channel; its theme is built on the
/// preview slider's template.
/// </summary>
public class HsvColorSlider : PreviewColorSlider
{
}
