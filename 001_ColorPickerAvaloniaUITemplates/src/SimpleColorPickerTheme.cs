/*
 * Builds Avalonia control themes in code for the color picker controls and serves them from the
 * resource dictionary of a Styles object. The constructor registers deferred entries keyed either
 * by control type or by string name, and each factory runs only when that resource is first looked
 * up. The shown theme builders return a ControlTheme whose Template setter is a
 * FuncControlTemplate that calls the matching Build...Template method. This means every templated
 * control gets a freshly built visual tree. Values set inside templates use
 * BindingPriority.Template, so a local value set on a control overrides them.
 */
#pragma warning disable 1591

using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Media.Immutable;
using Avalonia.Platform;
using Avalonia.Styling;
using ColorPicker.UIExtensions;

namespace ColorPicker.AvaloniaUI.Templates
{
    public partial class SimpleColorPickerTheme : Styles
    {
        public SimpleColorPickerTheme()
        {
            // Type keys act as the default theme for that control type, while string keys such as
            // "AccentColor" are looked up by name; AddDeferred stores the factory and invokes it
            // on first lookup, so no theme is built until something asks for it.
            var resources = new ResourceDictionary();
            resources.AddDeferred(typeof(AlphaSlider), ThemeBuilders.BuildAlphaSliderTheme);
            resources.AddDeferred(typeof(ColorSliders), ThemeBuilders.BuildColorSlidersTheme);
            resources.AddDeferred(typeof(HexColorTextBox), ThemeBuilders.BuildHexColorTextBoxTheme);
            resources.AddDeferred(typeof(HueSlider), ThemeBuilders.BuildHueSliderTheme);
            resources.AddDeferred(typeof(PortableColorPicker), ThemeBuilders.BuildPortableColorPickerTheme);
            resources.AddDeferred(typeof(SquarePicker), ThemeBuilders.BuildSquarePickerTheme);
            resources.AddDeferred(typeof(global::ColorPicker.UserControls.SquareSlider), ThemeBuilders.BuildSquareSliderTheme);
            resources.AddDeferred(typeof(StandardColorPicker), ThemeBuilders.BuildStandardColorPickerTheme);
            resources.AddDeferred(typeof(GradientBar), ThemeBuilders.BuildGradientBarTheme);
            resources.AddDeferred(typeof(GradientStopHandle), ThemeBuilders.BuildGradientStopHandleTheme);
            resources.AddDeferred(typeof(LinearGradientPointPad), ThemeBuilders.BuildLinearGradientPointPadTheme);
            resources.AddDeferred(typeof(RadialGradientPointPad), ThemeBuilders.BuildRadialGradientPointPadTheme);
            resources.AddDeferred(typeof(ConicGradientPad), ThemeBuilders.BuildConicGradientPadTheme);
            resources.AddDeferred(typeof(RecentBrushes), ThemeBuilders.BuildRecentBrushesTheme);
            resources.AddDeferred(typeof(RecentBrush), ThemeBuilders.BuildRecentBrushTheme);
            resources.AddDeferred("BoundsMinConverter", ThemeBuilders.BuildBoundsMinConverter);
            resources.AddDeferred("ColorToBrushConverter", ThemeBuilders.BuildColorToBrushConverter);
            resources.AddDeferred(typeof(ColorDisplay), ThemeBuilders.BuildColorDisplayTheme);
            resources.AddDeferred("AccentColor", ThemeBuilders.BuildAccentColor);
            resources.AddDeferred("ColorPickerTabItemTheme", ThemeBuilders.BuildColorPickerTabItemTheme);
            resources.AddDeferred("ColorPickerTabControlTheme", ThemeBuilders.BuildColorPickerTabControlTheme);
            // The dictionary is filled completely before it replaces the Styles' resources in one
            // assignment.
            Resources = resources;
        }

        private partial class ThemeBuilders
        {
            public static object BuildAlphaSliderTheme(IServiceProvider serviceProvider)
            {
                var theme = new ControlTheme(typeof(AlphaSlider));
                // The template lambda calls BuildAlphaSliderTemplate every time it is applied, so each
                // AlphaSlider gets its own tree, resources and brush.
                theme.Setters.Add(new Setter(
                    TemplatedControl.TemplateProperty,
                    new FuncControlTemplate<AlphaSlider>((slider, scope) => (Control)BuildAlphaSliderTemplate(serviceProvider))));
                return theme;
            }

            /// <summary>
            /// Returns a Grid whose own resources hold the slider, thumb and track themes;
            /// resources set on this root are found by resource lookup from any control inside the
            /// tree.
            /// </summary>
            public static object BuildAlphaSliderTemplate(IServiceProvider serviceProvider)
            {
                var root = new Grid();

                var resources = new ResourceDictionary();
                resources.AddDeferred("SliderRepeatTrackTheme", BuildSliderRepeatTrackTheme);
                resources.AddDeferred("SliderThumbHorizontalDefault", BuildSliderThumbTheme);
                resources.AddDeferred("PreviewColorSliderTemplate", BuildPreviewColorSliderTemplate);
                resources.AddDeferred(typeof(HsvColorSlider), BuildHsvColorSliderTheme);
                resources.AddDeferred(typeof(RgbColorSlider), BuildRgbColorSliderTheme);
                resources.AddDeferred(typeof(HslColorSlider), BuildHslColorSliderTheme);
                root.Resources = resources;

                var sliderGrid = new Grid();
                root.Children.Add(sliderGrid);
                // The 12-unit height sets the strip, and the border added below shares this grid
                // cell, so both cover the same area.
                sliderGrid.SetValue(Layoutable.HeightProperty, 12d, BindingPriority.Template);

                var slider = new RgbColorSlider();
                sliderGrid.Children.Add(slider);
                // The "A" channel with a 0–255 range matches a byte channel, so Color.A maps one
                // to one onto Value; for example, 128 gives a roughly half-transparent color.
                slider.SetValue(RgbColorSlider.SliderArgbTypeProperty, "A", BindingPriority.Template);
                slider.SetValue(RangeBase.MinimumProperty, 0d, BindingPriority.Template);
                slider.SetValue(RangeBase.MaximumProperty, 255d, BindingPriority.Template);
                // Indexing the dictionary runs the deferred factory; the "as" cast gives null if
                // the factory returns something other than a ControlTheme.
                slider.SetValue(StyledElement.ThemeProperty, resources["PreviewColorSliderTemplate"] as ControlTheme, BindingPriority.Template);
                // The AlphaSlider's SmallChange is forwarded to the inner slider's step property.
                slider.Bind(PreviewColorSlider.SmallChangeBindableProperty, new TemplateBinding(AlphaSlider.SmallChangeProperty));
                // TwoWay writes the dragged value back into the templated parent's Color.A, so
                // moving the slider changes the parent's color and changing the color moves the
                // slider.
                slider.Bind(RangeBase.ValueProperty, new Binding("Color.A")
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                    Mode = BindingMode.TwoWay
                });
                // ColorState flows only from the templated parent into the slider and is never
                // written back.
                slider.Bind(PreviewColorSlider.CurrentColorStateProperty, new Binding("ColorState")
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
                });

                // ZIndex -1 draws this border behind the slider in the same cell, so the
                // checkerboard shows under any translucent part of the track.
                var background = new Border();
                sliderGrid.Children.Add(background);
                background.SetValue(Border.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 0d), BindingPriority.Template);
                background.SetValue(Border.CornerRadiusProperty, new CornerRadius(5d, 5d, 5d, 5d), BindingPriority.Template);
                background.SetValue(Visual.ZIndexProperty, -1, BindingPriority.Template);
                // Nearest-neighbour sampling keeps the checker squares sharp instead of blurring
                // them when the image is scaled.
                RenderOptions.SetBitmapInterpolationMode(background, BitmapInterpolationMode.None);

                var checkerboard = new ImageBrush();
                // The using declaration disposes the asset stream when the method returns, after
                // the Bitmap has been created from it; each template application loads the image
                // again.
                using var checkerboardStream = AssetLoader.Open(new Uri("avares://ColorPicker.AvaloniaUI/Images/transparentbg_mini.png"));
                checkerboard.SetValue(
                    ImageBrush.SourceProperty,
                    new Bitmap(checkerboardStream),
                    BindingPriority.Template);
                checkerboard.SetValue(TileBrush.TileModeProperty, TileMode.Tile, BindingPriority.Template);
                // Without a percent sign the rectangle is absolute, so each tile is 8 by 8 units
                // and TileMode.Tile repeats it across the whole border.
                checkerboard.SetValue(TileBrush.DestinationRectProperty, RelativeRect.Parse("0,0,8,8"), BindingPriority.Template);
                background.SetValue(Border.BackgroundProperty, checkerboard, BindingPriority.Template);

                return root;
            }

            public static object BuildSliderRepeatTrackTheme(IServiceProvider serviceProvider)
            {
                // Stored under the key "SliderRepeatTrackTheme" in the nested dictionary rather
                // than by type, so only controls that reference that key use it.
                var theme = new ControlTheme(typeof(RepeatButton));
                // The track is transparent, so the checkerboard shows through it.
                theme.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent)));
                // Removing the track buttons from focus and tab order leaves keyboard focus to the
                // slider itself.
                theme.Setters.Add(new Setter(InputElement.FocusableProperty, false));
                theme.Setters.Add(new Setter(InputElement.IsTabStopProperty, false));
                theme.Setters.Add(new Setter(
                    TemplatedControl.TemplateProperty,
                    new FuncControlTemplate<RepeatButton>((button, scope) => (Control)BuildSliderRepeatTrackTemplate(serviceProvider))));
                return theme;
            }

            public static object BuildSliderRepeatTrackTemplate(IServiceProvider serviceProvider)
            {
                // The rectangle copies the button's Background, Height and Width through
                // TemplateBindings, which is how the Transparent background setter becomes the
                // visible fill.
                var track = new Rectangle();
                track.Bind(Shape.FillProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));
                track.Bind(Layoutable.HeightProperty, new TemplateBinding(Layoutable.HeightProperty));
                track.Bind(Layoutable.WidthProperty, new TemplateBinding(Layoutable.WidthProperty));
                return track;
            }

            public static object BuildSliderThumbTheme(IServiceProvider serviceProvider)
            {
                // Registered under "SliderThumbHorizontalDefault"; as with the other themes, the
                // lambda builds a separate thumb tree for each Thumb it is applied to.
                var theme = new ControlTheme(typeof(Thumb));
                theme.Setters.Add(new Setter(
                    TemplatedControl.TemplateProperty,
                    new FuncControlTemplate<Thumb>((thumb, scope) => (Control)BuildSliderThumbTemplate(serviceProvider))));
                return theme;
            }
        }
    }
}
#pragma warning restore 1591
