/*
 * Builds in code the visual tree for a horizontal color slider. The tree is a rounded border
 * holding end caps, a background, two hidden tick bars and a track with repeat buttons and a
 * thumb. Each piece that must be found later is registered in the supplied name scope under the
 * same string as its Name. The cap brushes bind by name to the templated parent's LeftCapColor and
 * RightCapColor. The background, border and tick fill come from the templated control's own
 * brushes. LookupResource supplies the repeat-button and thumb themes, and the HSV slider's theme
 * is derived from a stored theme.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Styling;
using ColorPicker.UIExtensions;

namespace ColorPicker.AvaloniaUI.Templates
{
    public partial class VelnovioPerfectColorPickerTheme : Styles
    {
        /// <summary>
        /// Searches this Styles' own resources first, then the application's. It returns null when
        /// neither has the key or when Application.Current is null, so the callers' "as
        /// ControlTheme" casts then leave Theme null.
        /// </summary>
        private object LookupResource(string key)
        {
            if (TryGetResource(key, null, out object value))
            {
                return value;
            }

            if (Application.Current != null && Application.Current.TryGetResource(key, null, out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Returns the root border of the template; the caller must pass the scope in which the
        /// Slider will look up its named parts.
        /// </summary>
        private Control BuildPreviewColorSliderContent(Slider slider, INameScope scope)
        {
            Border border = new Border
            {
                Name = "border",
                CornerRadius = new CornerRadius(5)
            };
            // Registering is what makes a part findable by name; an element that was only given a
            // Name but not registered would not be found through this scope.
            scope.Register("border", border);
            border.Bind(Border.BorderThicknessProperty, (IBinding)new TemplateBinding(TemplatedControl.BorderThicknessProperty));
            border.Bind(Border.BorderBrushProperty, (IBinding)new TemplateBinding(TemplatedControl.BorderBrushProperty));

            Grid grid = new Grid();
            border.Child = grid;
            // Row 0 holds the top ticks, row 1 the track, row 2 the bottom ticks; caps and
            // background span all three rows.
            grid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            grid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            grid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));

            // Each cap is 7 wide, with its outer corners rounded to 5 to match the outer border's
            // radius.
            Border leftCap = new Border
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                CornerRadius = new CornerRadius(5, 0, 0, 5),
                Width = 7
            };
            Grid.SetRowSpan(leftCap, 3);
            // This binding resolves the property by its string name at runtime, so the templated
            // parent must expose LeftCapColor; the right cap does the same with RightCapColor.
            leftCap.Bind(Border.BackgroundProperty, new Binding("LeftCapColor", BindingMode.OneWay)
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
            });
            grid.Children.Add(leftCap);

            Border rightCap = new Border
            {
                HorizontalAlignment = HorizontalAlignment.Right,
                CornerRadius = new CornerRadius(0, 5, 5, 0),
                Width = 7
            };
            Grid.SetRowSpan(rightCap, 3);
            rightCap.Bind(Border.BackgroundProperty, new Binding("RightCapColor", BindingMode.OneWay)
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
            });
            grid.Children.Add(rightCap);

            // The 6-pixel inset against 7-wide caps makes the background overlap each cap by 1
            // pixel (7 - 6 = 1).
            Border background = new Border
            {
                Margin = new Thickness(6, 0, 6, 0),
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };
            Grid.SetRowSpan(background, 3);
            background.Bind(Border.BackgroundProperty, (IBinding)new TemplateBinding(TemplatedControl.BackgroundProperty));
            grid.Children.Add(background);

            // Both tick bars start hidden and take their fill from the slider's Foreground.
            TickBar topTick = new TickBar
            {
                Name = "TopTick",
                Height = 4,
                Margin = new Thickness(0, 0, 0, 2),
                Placement = TickBarPlacement.Top,
                IsVisible = false
            };
            scope.Register("TopTick", topTick);
            topTick.Bind(TickBar.FillProperty, (IBinding)new TemplateBinding(TemplatedControl.ForegroundProperty));
            Grid.SetRow(topTick, 0);
            grid.Children.Add(topTick);

            TickBar bottomTick = new TickBar
            {
                Name = "BottomTick",
                Height = 4,
                Margin = new Thickness(0, 2, 0, 0),
                Placement = TickBarPlacement.Bottom,
                IsVisible = false
            };
            scope.Register("BottomTick", bottomTick);
            bottomTick.Bind(TickBar.FillProperty, (IBinding)new TemplateBinding(TemplatedControl.ForegroundProperty));
            Grid.SetRow(bottomTick, 2);
            grid.Children.Add(bottomTick);

            // This border has zero height and a transparent background; it only positions the
            // canvas on the track row.
            Border trackBackground = new Border
            {
                Name = "TrackBackground",
                Background = Brushes.Transparent,
                BorderThickness = new Thickness(0),
                Height = 0,
                Margin = new Thickness(5, 0, 5, 0),
                VerticalAlignment = VerticalAlignment.Center
            };
            scope.Register("TrackBackground", trackBackground);
            Grid.SetRow(trackBackground, 1);
            grid.Children.Add(trackBackground);

            // A horizontal margin of -6 inside the border's 5-pixel inset lets the canvas reach 1
            // pixel past the grid on each side (5 - 6 = -1). Vertically, -1 on a zero-height host
            // gives it 2 pixels.
            Canvas canvas = new Canvas
            {
                Margin = new Thickness(-6, -1, -6, -1)
            };
            trackBackground.Child = canvas;

            Rectangle selectionRange = new Rectangle
            {
                Name = "PART_SelectionRange",
                Height = 4,
                IsVisible = true
            };
            scope.Register("PART_SelectionRange", selectionRange);
            canvas.Children.Add(selectionRange);

            Track track = new Track
            {
                Name = "PART_Track",
                Orientation = Orientation.Horizontal
            };
            scope.Register("PART_Track", track);
            Grid.SetRow(track, 1);
            track.Bind(Track.IsDirectionReversedProperty, (IBinding)new TemplateBinding(Slider.IsDirectionReversedProperty));
            track.Bind(Track.MinimumProperty, (IBinding)new TemplateBinding(RangeBase.MinimumProperty));
            track.Bind(Track.MaximumProperty, (IBinding)new TemplateBinding(RangeBase.MaximumProperty));
            // Only Value is two-way, so thumb drags and repeat-button clicks flow back to the
            // slider; Minimum, Maximum and direction flow only from the slider to the track.
            track.Bind(Track.ValueProperty, (IBinding)new TemplateBinding(RangeBase.ValueProperty) { Mode = BindingMode.TwoWay });
            grid.Children.Add(track);

            RepeatButton decreaseButton = new RepeatButton
            {
                Name = "PART_DecreaseButton"
            };
            scope.Register("PART_DecreaseButton", decreaseButton);
            // Both repeat buttons use the same theme key; if it is absent, the buttons keep a null
            // Theme.
            decreaseButton.Theme = LookupResource("SliderRepeatTrackTheme") as ControlTheme;
            track.DecreaseButton = decreaseButton;

            RepeatButton increaseButton = new RepeatButton
            {
                Name = "PART_IncreaseButton"
            };
            scope.Register("PART_IncreaseButton", increaseButton);
            increaseButton.Theme = LookupResource("SliderRepeatTrackTheme") as ControlTheme;
            track.IncreaseButton = increaseButton;

            // The thumb is a 12 by 12 square centered on the track row; with Focusable false,
            // clicking it cannot move keyboard focus onto the thumb.
            Thumb thumb = new Thumb
            {
                Name = "Thumb",
                Focusable = false,
                Height = 12
            };
            scope.Register("Thumb", thumb);
            thumb.Theme = LookupResource("SliderThumbHorizontalDefault") as ControlTheme;
            thumb.VerticalAlignment = VerticalAlignment.Center;
            thumb.Width = 12;
            track.Thumb = thumb;

            return border;
        }

        private ControlTheme BuildHsvColorSliderTheme()
        {
            // The new theme adds no setters of its own, so everything it provides comes through
            // BasedOn.
            ControlTheme theme = new ControlTheme(typeof(HsvColorSlider));
            // The HSV slider's theme is based on whatever theme is stored under
            // "PreviewColorSliderTemplate", and has no template if that key is missing.
            theme.BasedOn = LookupResource("PreviewColorSliderTemplate") as ControlTheme;
            return theme;
        }
    }
}
