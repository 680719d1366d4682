/*
 * Builds a tab header's visual tree in code, plus four brushes whose colors follow theme color
 * resources. The root grid first registers its converters as deferred resources and then looks
 * them up. The icon and ShowCloseButton values then set the side columns' widths and what is
 * visible. The title, close command and close enabled state come from the Tag of the nearest
 * ContentControl ancestor. Each brush factory hands its color key to one helper that binds a new
 * SolidColorBrush to a dynamic resource.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Styling;
using BrivaRo.Avalonia.Converters;
using BrivaRo.Avalonia.Helpers;

namespace BrivaRo.Avalonia;

public partial class BrivaRoimpleTheme : Styles
{
    private partial class ThemeBuilders
    {
        public static object BuildRootGrid(IServiceProvider serviceProvider)
        {
            Grid grid = new Grid
            {
                Margin = new Thickness(5, 0, 5, 0)
            };

            // Deferred entries are created on first lookup, so they must be added before the
            // FindResource calls below; otherwise the lookups fail and the `as` casts leave the
            // bindings with null converters.
            grid.Resources.AddDeferred("ConditionToSizeConverter", CreateConditionToSizeConverter);
            grid.Resources.AddDeferred("SourceToImageConverter", CreateSourceToImageConverter);
            grid.Resources.AddDeferred("ValidIconConverter", CreateValidIconConverter);
            grid.Resources.AddDeferred("ControlIconConverter", CreateControlIconConverter);

            IValueConverter? conditionToSizeConverter = grid.FindResource("ConditionToSizeConverter") as IValueConverter;

            ColumnDefinition iconColumn = new ColumnDefinition();
            // The close column uses the same converter and "20" parameter, so both side columns
            // are sized by one rule, driven by Icon here and by ShowCloseButton there.
            iconColumn.Bind(ColumnDefinition.WidthProperty, new Binding("Icon")
            {
                Converter = conditionToSizeConverter,
                ConverterParameter = "20"
            });
            grid.ColumnDefinitions.Add(iconColumn);

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            ColumnDefinition closeColumn = new ColumnDefinition();
            closeColumn.Bind(ColumnDefinition.WidthProperty, new Binding("ShowCloseButton")
            {
                Converter = conditionToSizeConverter,
                ConverterParameter = "20"
            });
            grid.ColumnDefinitions.Add(closeColumn);

            // The image gets no column, so it sits in column 0 with the content presenter below.
            // Separate converters decide which of the two is visible, one for image icons and one
            // for control icons.
            Image iconImage = new Image
            {
                VerticalAlignment = VerticalAlignment.Center,
                Width = 16,
                Height = 16
            };
            grid.Children.Add(iconImage);
            iconImage.Bind(Visual.IsVisibleProperty, new Binding("Icon")
            {
                Converter = grid.FindResource("ValidIconConverter") as IValueConverter
            });
            iconImage.Bind(Image.SourceProperty, new Binding("Icon")
            {
                Converter = grid.FindResource("SourceToImageConverter") as IValueConverter
            });
            // Turning off interpolation stops icon pixels from being smoothed when drawn at 16 by
            // 16.
            RenderOptions.SetBitmapInterpolationMode(iconImage, BitmapInterpolationMode.None);
            DockPanel.SetDock(iconImage, Dock.Left);

            ContentPresenter iconPresenter = new ContentPresenter
            {
                VerticalAlignment = VerticalAlignment.Center,
                Width = 16,
                Height = 16
            };
            grid.Children.Add(iconPresenter);
            Grid.SetColumn(iconPresenter, 0);
            DockPanel.SetDock(iconPresenter, Dock.Left);
            iconPresenter.Bind(ContentPresenter.ContentProperty, new Binding("Icon"));
            iconPresenter.Bind(Visual.IsVisibleProperty, new Binding("Icon")
            {
                Converter = grid.FindResource("ControlIconConverter") as IValueConverter
            });

            TextBlock titleText = new TextBlock
            {
                Padding = new Thickness(5, 5, 5, 5),
                VerticalAlignment = VerticalAlignment.Center
            };
            grid.Children.Add(titleText);
            Grid.SetColumn(titleText, 1);
            DockPanel.SetDock(titleText, Dock.Left);
            // A resource observable is used instead of a fixed brush, so the title color changes
            // when the theme resource changes.
            titleText.Bind(TextBlock.ForegroundProperty, titleText.GetResourceObservable("ThemeForegroundBrush"));
            // The title is read through the ancestor ContentControl's Tag. When that path cannot
            // be resolved, for example when there is no such ancestor, "TITLE" is shown instead.
            titleText.Bind(TextBlock.TextProperty, new Binding("Tag.Title")
            {
                RelativeSource = FindContentControl(),
                FallbackValue = "TITLE"
            });

            Button closeButton = new Button
            {
                Height = 16,
                Width = 16,
                Margin = new Thickness(5, 0, 0, 0),
                VerticalAlignment = VerticalAlignment.Center
            };
            grid.Children.Add(closeButton);
            Grid.SetColumn(closeButton, 2);
            // This class lets styles pick out the close button from other buttons.
            closeButton.Classes.Add("CloseTabButton");
            closeButton.Bind(Button.CommandProperty, new Binding("Tag.CloseDockable")
            {
                RelativeSource = FindContentControl()
            });
            // Visibility comes straight from ShowCloseButton, while clickability comes from the
            // Tag's CanClose. As a result, a tab can show a disabled close button.
            closeButton.Bind(Visual.IsVisibleProperty, new Binding("ShowCloseButton"));
            closeButton.Bind(InputElement.IsEnabledProperty, new Binding("Tag.CanClose")
            {
                RelativeSource = FindContentControl()
            });

            return grid;
        }

        /// <summary>
        /// These factories are the deferred resource callbacks used above. Each call returns a new
        /// converter, and the service provider is not read.
        /// </summary>
        public static object CreateConditionToSizeConverter(IServiceProvider serviceProvider)
        {
            return new ConditionToSizeConverter();
        }

        public static object CreateSourceToImageConverter(IServiceProvider serviceProvider)
        {
            return new SourceToImageConverter();
        }

        public static object CreateValidIconConverter(IServiceProvider serviceProvider)
        {
            return new ValidImageIconConverter();
        }

        public static object CreateControlIconConverter(IServiceProvider serviceProvider)
        {
            return new ControlIconConverter();
        }

        public static object BuildDockAccentBrush(IServiceProvider serviceProvider)
        {
            // The accent, background, border and selected brushes differ only in the color key
            // they pass.
            return BuildThemeBrush(serviceProvider, "ThemeDockAccentColor");
        }

        public static object BuildDockBackgroundBrush(IServiceProvider serviceProvider)
        {
            return BuildThemeBrush(serviceProvider, "ThemeDockBackgroundColor");
        }

        public static object BuildDockBorderBrush(IServiceProvider serviceProvider)
        {
            return BuildThemeBrush(serviceProvider, "ThemeDockBorderColor");
        }

        public static object BuildDockSelectedBrush(IServiceProvider serviceProvider)
        {
            return BuildThemeBrush(serviceProvider, "ThemeDockSelectedColor");
        }

        /// <summary>
        /// ProvideValue resolves the dynamic resource against the given service provider. Binding
        /// Color to that result lets a theme color change update the brush, and each call returns a
        /// separate brush.
        /// </summary>
        private static SolidColorBrush BuildThemeBrush(IServiceProvider serviceProvider, string colorKey)
        {
            SolidColorBrush brush = new SolidColorBrush();
            DynamicResourceExtension colorResource = new DynamicResourceExtension(colorKey);
            brush.Bind(SolidColorBrush.ColorProperty, colorResource.ProvideValue(serviceProvider));
            return brush;
        }

        /// <summary>
        /// Returns a new descriptor on each call. During binding it resolves to the nearest
        /// ContentControl above the bound element.
        /// </summary>
        private static RelativeSource FindContentControl()
        {
            return new RelativeSource(RelativeSourceMode.FindAncestor)
            {
                AncestorType = typeof(ContentControl)
            };
        }
    }
}
