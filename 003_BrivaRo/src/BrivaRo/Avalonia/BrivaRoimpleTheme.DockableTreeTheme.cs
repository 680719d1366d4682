/*
 * Builds the Avalonia control theme for DockableTree in code. The theme sets the template through
 * BuildDockableTreeTemplate and then adds nested styles keyed on pseudo-classes of the control.
 * The split orientation styles configure the splitter, the position styles choose the grid cell
 * for each presenter, and the preview styles reveal the dock preview grid and borders.
 * TemplatePartStyle builds the selector that each of these part styles shares.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Styling;
using BrivaRo.Avalonia.Controls;

namespace BrivaRo.Avalonia;

public partial class BrivaRoimpleTheme : Styles
{
    private partial class ThemeBuilders
    {
        public static object BuildDockableTreeTheme(IServiceProvider serviceProvider)
        {
            ControlTheme theme = new ControlTheme(typeof(DockableTree));

            // The lambda ignores the provider it is handed and builds the template with the
            // serviceProvider captured from this call.
            theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
            {
                Content = new Func<IServiceProvider, object>(_ => BuildDockableTreeTemplate(serviceProvider))
            }));

            // :split sets only visibility, while :horizontal or :vertical sets size, direction and
            // cell, so a split tree carries one of each.
            theme.Children.Add(TemplatePartStyle(":split", typeof(GridSplitter), "PART_Splitter",
                new Setter(Visual.IsVisibleProperty, true)));

            // A horizontal split puts a 2-unit splitter in column 1 that resizes columns, between
            // presenters placed in columns 0 and 2 by the position styles below.
            theme.Children.Add(TemplatePartStyle(":horizontal", typeof(GridSplitter), "PART_Splitter",
                new Setter(Layoutable.WidthProperty, 2d),
                new Setter(GridSplitter.ResizeDirectionProperty, GridResizeDirection.Columns),
                new Setter(Grid.ColumnProperty, 1),
                new Setter(Grid.RowProperty, 0)));

            theme.Children.Add(TemplatePartStyle(":vertical", typeof(GridSplitter), "PART_Splitter",
                new Setter(Layoutable.HeightProperty, 2d),
                new Setter(GridSplitter.ResizeDirectionProperty, GridResizeDirection.Rows),
                new Setter(Grid.RowProperty, 1),
                new Setter(Grid.ColumnProperty, 0)));

            // Position pseudo-classes swap the presenters' cells: :right keeps the first presenter
            // in column 0 and the second in column 2, whereas :left puts the first in column 2 and
            // the second in column 0; :bottom and :top do the same with rows.
            theme.Children.Add(TemplatePartStyle(":right", typeof(ContentPresenter), "PART_FirstPresenter",
                new Setter(Grid.ColumnProperty, 0)));
            theme.Children.Add(TemplatePartStyle(":right", typeof(ContentPresenter), "PART_SecondPresenter",
                new Setter(Grid.ColumnProperty, 2)));

            theme.Children.Add(TemplatePartStyle(":bottom", typeof(ContentPresenter), "PART_FirstPresenter",
                new Setter(Grid.RowProperty, 0)));
            theme.Children.Add(TemplatePartStyle(":bottom", typeof(ContentPresenter), "PART_SecondPresenter",
                new Setter(Grid.RowProperty, 2)));

            theme.Children.Add(TemplatePartStyle(":left", typeof(ContentPresenter), "PART_FirstPresenter",
                new Setter(Grid.ColumnProperty, 2)));
            theme.Children.Add(TemplatePartStyle(":left", typeof(ContentPresenter), "PART_SecondPresenter",
                new Setter(Grid.ColumnProperty, 0)));

            theme.Children.Add(TemplatePartStyle(":top", typeof(ContentPresenter), "PART_FirstPresenter",
                new Setter(Grid.RowProperty, 2)));
            theme.Children.Add(TemplatePartStyle(":top", typeof(ContentPresenter), "PART_SecondPresenter",
                new Setter(Grid.RowProperty, 0)));

            // Every border with the dockPreview class gets a half-transparent brush looked up as a
            // dynamic resource, so it follows resource changes, and starts hidden until a preview
            // pseudo-class shows it.
            Style dockPreviewStyle = new Style
            {
                Selector = Selectors.Nesting(null).Template().OfType(typeof(Border)).Class("dockPreview")
            };
            dockPreviewStyle.Setters.Add(new Setter(Border.BackgroundProperty,
                new DynamicResourceExtension("ThemeDockPreviewBackgroundBrush")));
            dockPreviewStyle.Setters.Add(new Setter(Visual.OpacityProperty, 0.5));
            dockPreviewStyle.Setters.Add(new Setter(Visual.IsVisibleProperty, false));
            theme.Children.Add(dockPreviewStyle);

            // The preview grid is hidden by default and is shown only by the :dockableOver style
            // added after it.
            Style previewGridStyle = new Style
            {
                Selector = Selectors.Nesting(null).Template().OfType(typeof(Grid)).Name("PreviewGrid")
            };
            previewGridStyle.Setters.Add(new Setter(Visual.IsVisibleProperty, false));
            theme.Children.Add(previewGridStyle);

            theme.Children.Add(TemplatePartStyle(":dockableOver", typeof(Grid), "PreviewGrid",
                new Setter(Visual.IsVisibleProperty, true)));

            // The split pseudo-class ":top" leaves the TopPreview border hidden; only the later
            // ":topPreview" style shows it.
            theme.Children.Add(TemplatePartStyle(":top", typeof(Border), "TopPreview",
                new Setter(Visual.IsVisibleProperty, false)));
            // Each side-specific preview pseudo-class shows exactly one preview border, overriding
            // the hidden default from the dockPreview style.
            theme.Children.Add(TemplatePartStyle(":topPreview", typeof(Border), "TopPreview",
                new Setter(Visual.IsVisibleProperty, true)));
            theme.Children.Add(TemplatePartStyle(":bottomPreview", typeof(Border), "BottomPreview",
                new Setter(Visual.IsVisibleProperty, true)));
            theme.Children.Add(TemplatePartStyle(":rightPreview", typeof(Border), "RightPreview",
                new Setter(Visual.IsVisibleProperty, true)));
            theme.Children.Add(TemplatePartStyle(":leftPreview", typeof(Border), "LeftPreview",
                new Setter(Visual.IsVisibleProperty, true)));
            theme.Children.Add(TemplatePartStyle(":centerPreview", typeof(Border), "CenterPreview",
                new Setter(Visual.IsVisibleProperty, true)));

            return theme;
        }

        /// <summary>
        /// Builds a nested selector of the form ^:pseudo /template/ Type#Name, so the setters apply
        /// to the named template part only while the control has that pseudo-class; the leading
        /// colon in pseudoClass marks it as a pseudo-class.
        /// </summary>
        private static Style TemplatePartStyle(string pseudoClass, Type partType, string partName, params Setter[] setters)
        {
            Style style = new Style
            {
                Selector = Selectors.Nesting(null).Class(pseudoClass).Template().OfType(partType).Name(partName)
            };
            // Setters are added in the order given; an empty setters array yields a style that
            // matches but sets nothing.
            foreach (Setter setter in setters)
            {
                style.Setters.Add(setter);
            }

            return style;
        }
    }
}
