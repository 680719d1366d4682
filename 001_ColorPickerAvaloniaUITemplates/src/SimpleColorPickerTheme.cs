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
            var resources = new ResourceDictionary();
            // Each entry is built only when it is first looked up.
            resources.AddDeferred(typeof(AlphaSlider), XamlClosure_25.Build_1);
            resources.AddDeferred(typeof(ColorSliders), XamlClosure_25.Build_12);
            resources.AddDeferred(typeof(HexColorTextBox), XamlClosure_25.Build_35);
            resources.AddDeferred(typeof(HueSlider), XamlClosure_25.Build_38);
            resources.AddDeferred(typeof(PortableColorPicker), XamlClosure_25.Build_40);
            resources.AddDeferred(typeof(SquarePicker), XamlClosure_25.Build_45);
            resources.AddDeferred(typeof(global::ColorPicker.UserControls.SquareSlider), XamlClosure_25.Build_49);
            resources.AddDeferred(typeof(StandardColorPicker), XamlClosure_25.Build_52);
            resources.AddDeferred(typeof(GradientBar), XamlClosure_25.Build_57);
            resources.AddDeferred(typeof(GradientStopHandle), XamlClosure_25.Build_64);
            resources.AddDeferred(typeof(LinearGradientPointPad), XamlClosure_25.Build_67);
            resources.AddDeferred(typeof(RadialGradientPointPad), XamlClosure_25.Build_71);
            resources.AddDeferred(typeof(ConicGradientPad), XamlClosure_25.Build_75);
            resources.AddDeferred(typeof(RecentBrushes), XamlClosure_25.Build_79);
            resources.AddDeferred(typeof(RecentBrush), XamlClosure_25.Build_83);
            resources.AddDeferred("BoundsMinConverter", XamlClosure_25.Build_85);
            resources.AddDeferred("ColorToBrushConverter", XamlClosure_25.Build_86);
            resources.AddDeferred(typeof(ColorDisplay), XamlClosure_25.Build_87);
            resources.AddDeferred("AccentColor", XamlClosure_25.Build_92);
            resources.AddDeferred("ColorPickerTabItemTheme", XamlClosure_25.Build_93);
            resources.AddDeferred("ColorPickerTabControlTheme", XamlClosure_25.Build_95);
            Resources = resources;
        }

        private partial class XamlClosure_25
        {
            public static object Build_1(IServiceProvider serviceProvider)
            {
                var theme = new ControlTheme(typeof(AlphaSlider));
                // The template lambda calls Build_2 every time it is applied, so each AlphaSlider
                // gets its own tree, resources and brush.
                theme.Setters.Add(new Setter(
                    TemplatedControl.TemplateProperty,
                    new FuncControlTemplate<AlphaSlider>((slider, scope) => (Control)Build_2(serviceProvider))));
                return theme;
            }

            public static object Build_2(IServiceProvider serviceProvider)
            {
                var root = new Grid();

                var resources = new ResourceDictionary();
                resources.AddDeferred("SliderRepeatTrackTheme", Build_3);
                resources.AddDeferred("SliderThumbHorizontalDefault", Build_5);
                resources.AddDeferred("PreviewColorSliderTemplate", Build_7);
                resources.AddDeferred(typeof(HsvColorSlider), Build_9);
                resources.AddDeferred(typeof(RgbColorSlider), Build_10);
                resources.AddDeferred(typeof(HslColorSlider), Build_11);
                root.Resources = resources;

                var sliderGrid = new Grid();
                root.Children.Add(sliderGrid);
                // The fixed height sets the size of both the slider and the checkerboard border,
                // since they share this grid.
                sliderGrid.SetValue(Layoutable.HeightProperty, 12d, BindingPriority.Template);

                var slider = new RgbColorSlider();
                sliderGrid.Children.Add(slider);
                // Selects the A channel, matching the Color.A binding below.
                slider.SetValue(RgbColorSlider.SliderArgbTypeProperty, "A", BindingPriority.Template);
                slider.SetValue(RangeBase.MinimumProperty, 0d, BindingPriority.Template);
                slider.SetValue(RangeBase.MaximumProperty, 255d, BindingPriority.Template);
                // The indexer builds the deferred theme registered on the root grid above, so that
                // registration must come before this line.
                slider.SetValue(StyledElement.ThemeProperty, resources["PreviewColorSliderTemplate"] as ControlTheme, BindingPriority.Template);
                slider.Bind(PreviewColorSlider.SmallChangeBindableProperty, new TemplateBinding(AlphaSlider.SmallChangeProperty));
                // Two-way, so dragging writes the alpha back into the templated parent's Color.
                // The 0 to 255 range above matches the byte range of Color.A.
                slider.Bind(RangeBase.ValueProperty, new Binding("Color.A")
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                    Mode = BindingMode.TwoWay
                });
                // One-way: the slider only reads ColorState and never writes it back.
                slider.Bind(PreviewColorSlider.CurrentColorStateProperty, new Binding("ColorState")
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
                });

                var background = new Border();
                sliderGrid.Children.Add(background);
                background.SetValue(Border.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 0d), BindingPriority.Template);
                background.SetValue(Border.CornerRadiusProperty, new CornerRadius(5d, 5d, 5d, 5d), BindingPriority.Template);
                // ZIndex -1 draws the checkerboard beneath the slider even though it is added to
                // the grid after it, so any transparency in the slider's own drawing shows the
                // pattern.
                background.SetValue(Visual.ZIndexProperty, -1, BindingPriority.Template);
                // Nearest-neighbour sampling keeps the checker squares hard-edged when the small
                // tile image is stretched to the tile rectangle.
                RenderOptions.SetBitmapInterpolationMode(background, BitmapInterpolationMode.None);

                var checkerboard = new ImageBrush();
                using var checkerboardStream = AssetLoader.Open(new Uri("avares://ColorPicker.AvaloniaUI/Images/transparentbg_mini.png"));
                checkerboard.SetValue(
                    ImageBrush.SourceProperty,
                    (IImageBrushSource)new Bitmap(checkerboardStream),
                    BindingPriority.Template);
                checkerboard.SetValue(TileBrush.TileModeProperty, TileMode.Tile, BindingPriority.Template);
                // Without percent signs these values are absolute, so each tile is 8 by 8 units
                // whatever the slider's width.
                checkerboard.SetValue(TileBrush.DestinationRectProperty, RelativeRect.Parse("0,0,8,8"), BindingPriority.Template);
                background.SetValue(Border.BackgroundProperty, checkerboard, BindingPriority.Template);

                return root;
            }

            public static object Build_3(IServiceProvider serviceProvider)
            {
                var theme = new ControlTheme(typeof(RepeatButton));
                // The alpha byte of this ARGB value is zero, so the track is fully transparent and
                // the checkerboard shows through it.
                theme.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(16777215u)));
                // The track pieces never take focus or a tab stop, so keyboard focus stays on the
                // slider.
                theme.Setters.Add(new Setter(InputElement.FocusableProperty, false));
                theme.Setters.Add(new Setter(InputElement.IsTabStopProperty, false));
                theme.Setters.Add(new Setter(
                    TemplatedControl.TemplateProperty,
                    new FuncControlTemplate<RepeatButton>((button, scope) => (Control)Build_4(serviceProvider))));
                return theme;
            }

            public static object Build_4(IServiceProvider serviceProvider)
            {
                var track = new Rectangle();
                track.Bind(Shape.FillProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));
                // The rectangle copies the button's size, so the track fills exactly the area the
                // slider gives it.
                track.Bind(Layoutable.HeightProperty, new TemplateBinding(Layoutable.HeightProperty));
                track.Bind(Layoutable.WidthProperty, new TemplateBinding(Layoutable.WidthProperty));
                return track;
            }

            public static object Build_5(IServiceProvider serviceProvider)
            {
                var theme = new ControlTheme(typeof(Thumb));
                theme.Setters.Add(new Setter(
                    TemplatedControl.TemplateProperty,
                    new FuncControlTemplate<Thumb>((thumb, scope) => (Control)Build_6(serviceProvider))));
                return theme;
            }
        }
    }
}
#pragma warning restore 1591
