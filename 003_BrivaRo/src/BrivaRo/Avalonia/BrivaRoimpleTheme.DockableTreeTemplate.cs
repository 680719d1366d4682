/*
 * Builds, in code, the template for a two-part dockable control: a root Grid that stacks a hidden
 * drop-preview overlay above a content grid. The overlay is a 3x3 grid of five named Border
 * regions, added by AddPreview. The content grid holds two ContentPresenters showing the templated
 * parent's First and Second, plus a hidden transparent GridSplitter. Register names every element
 * so that parts can be found by name, and values use Template priority, so local values set later
 * override them.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Data;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace BrivaRo.Avalonia;

public partial class BrivaRoimpleTheme : Styles
{
    private partial class ThemeBuilders
    {
        public static object BuildDockableTreeTemplate(IServiceProvider serviceProvider)
        {
            // The provider may supply no name scope; nameScope is then null, and elements still
            // get names but are not registered.
            INameScope? nameScope = serviceProvider.GetService(typeof(INameScope)) as INameScope;

            Grid root = new Grid();

            Grid previewGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("*,*,*"),
                RowDefinitions = new RowDefinitions("*,*,*")
            };
            root.Children.Add(previewGrid);
            // Both grids share the root's single cell. ZIndex 9999 draws the preview overlay above
            // partGrid, even though the overlay was added first.
            previewGrid.SetValue(Visual.ZIndexProperty, 9999, BindingPriority.Template);
            Register(nameScope, previewGrid, "PreviewGrid");
            previewGrid.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);

            // Example: TopPreview starts at row 0, column 0 and spans 1 row by 3 columns, which
            // covers the top band. LeftPreview spans 3 rows by 1 column down the left edge.
            // CenterPreview covers all nine cells and, being added last at equal z-index, draws
            // above the others.
            AddPreview(nameScope, previewGrid, "TopPreview", 0, 0, 1, 3);
            AddPreview(nameScope, previewGrid, "LeftPreview", 0, 0, 3, 1);
            AddPreview(nameScope, previewGrid, "RightPreview", 0, 2, 3, 1);
            AddPreview(nameScope, previewGrid, "BottomPreview", 2, 0, 1, 3);
            AddPreview(nameScope, previewGrid, "CenterPreview", 0, 0, 3, 3);

            Grid partGrid = new Grid();
            root.Children.Add(partGrid);
            Register(nameScope, partGrid, "PART_Grid");

            ContentPresenter firstPresenter = new ContentPresenter();
            partGrid.Children.Add(firstPresenter);
            Register(nameScope, firstPresenter, "PART_FirstPresenter");
            firstPresenter.Bind(ContentPresenter.ContentProperty, CreateTemplatedParentBinding("First"));

            GridSplitter splitter = new GridSplitter();
            partGrid.Children.Add(splitter);
            Register(nameScope, splitter, "PART_Splitter");
            splitter.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
            splitter.SetValue(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent), BindingPriority.Template);

            ContentPresenter secondPresenter = new ContentPresenter();
            partGrid.Children.Add(secondPresenter);
            Register(nameScope, secondPresenter, "PART_SecondPresenter");
            secondPresenter.Bind(ContentPresenter.ContentProperty, CreateTemplatedParentBinding("Second"));

            return root;
        }

        private static void AddPreview(INameScope? nameScope, Grid previewGrid, string name, int row, int column, int rowSpan, int columnSpan)
        {
            Border preview = new Border();
            previewGrid.Children.Add(preview);
            preview.Classes.Add("dockPreview");
            preview.SetValue(Grid.RowProperty, row, BindingPriority.Template);
            preview.SetValue(Grid.ColumnProperty, column, BindingPriority.Template);
            // Grid spans default to 1, so a span is only written when it differs from that.
            if (rowSpan != 1)
            {
                preview.SetValue(Grid.RowSpanProperty, rowSpan, BindingPriority.Template);
            }

            if (columnSpan != 1)
            {
                preview.SetValue(Grid.ColumnSpanProperty, columnSpan, BindingPriority.Template);
            }

            Register(nameScope, preview, name);
        }

        private static void Register(INameScope? nameScope, StyledElement element, string name)
        {
            element.Name = name;
            // Every call in this file passes a distinct name, so a scope never receives a
            // duplicate registration from here.
            nameScope?.Register(name, element);
        }

        private static Binding CreateTemplatedParentBinding(string path)
        {
            // The binding reads the property named by path from the control the template is
            // applied to, so each presenter follows changes to that property.
            return new Binding(path)
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                Priority = BindingPriority.Template
            };
        }
    }
}
