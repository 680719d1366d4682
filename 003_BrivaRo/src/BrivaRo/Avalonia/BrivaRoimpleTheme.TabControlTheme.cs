/*
 * Builds, in code rather than XAML, an Avalonia control theme for TabControl used by the docking
 * UI. The template is a Border holding a DockPanel with an ItemsPresenter for the tab strip and a
 * ContentPresenter for the selected tab's content. Child styles keyed on TabStripPlacement dock
 * the ItemsPresenter to the matching side, stack tabs vertically for Left and Right, and give the
 * TabControl 4 units of padding on that side. A separate builder supplies the data template for
 * TabCustomizationSettings.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Styling;
using BrivaRo.Core.Docking;

namespace BrivaRo.Avalonia;

public partial class BrivaRoimpleTheme
{
    private partial class ThemeBuilders
    {
        /// <summary>
        /// The base setters give every TabControl zero padding and margin and take its border brush
        /// and thickness from dynamic resources, so they follow resource changes at runtime.
        /// </summary>
        public static object BuildTabControlTheme(IServiceProvider serviceProvider)
        {
            ControlTheme controlTheme = new ControlTheme(typeof(TabControl));
            controlTheme.Setters.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(0.0, 0.0, 0.0, 0.0)));
            controlTheme.Setters.Add(new Setter(Layoutable.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0)));
            controlTheme.Setters.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("ThemeDockBorderBrush")));
            controlTheme.Setters.Add(new Setter(TemplatedControl.BorderThicknessProperty, new DynamicResourceExtension("ThemeDockBorderThickness")));
            // The template delegate ignores the TabControl argument and passes only the name
            // scope, so each application of the template builds a fresh tree and registers its
            // parts in that scope.
            controlTheme.Setters.Add(new Setter(TemplatedControl.TemplateProperty,
                new FuncControlTemplate<TabControl>((tabControl, nameScope) => (Control)BuildTabHostTemplate(nameScope))));

            // Each placement gets its own styles; for example, TabStripPlacement Top docks the
            // presenter at the top and sets Padding to (0,4,0,0), while Left sets Padding to
            // (4,0,0,0).
            controlTheme.Children.Add(new Style(x => Placement(x, Dock.Top))
            {
                Setters = { new Setter(TemplatedControl.PaddingProperty, new Thickness(0.0, 4.0, 0.0, 0.0)) }
            });
            controlTheme.Children.Add(new Style(x => ItemsPresenterOf(x, Dock.Top))
            {
                Setters = { new Setter(DockPanel.DockProperty, Dock.Top) }
            });
            controlTheme.Children.Add(new Style(x => ItemsPresenterOf(x, Dock.Bottom))
            {
                Setters = { new Setter(DockPanel.DockProperty, Dock.Bottom) }
            });
            controlTheme.Children.Add(new Style(x => Placement(x, Dock.Bottom))
            {
                Setters = { new Setter(TemplatedControl.PaddingProperty, new Thickness(0.0, 0.0, 0.0, 4.0)) }
            });
            controlTheme.Children.Add(new Style(x => ItemsPresenterOf(x, Dock.Left))
            {
                Setters = { new Setter(DockPanel.DockProperty, Dock.Left) }
            });
            // For side placements, a WrapPanel that is the presenter's direct child is switched to
            // vertical so tabs stack down the side instead of wrapping across it.
            controlTheme.Children.Add(new Style(x => ItemsPresenterOf(x, Dock.Left).Child().OfType<WrapPanel>())
            {
                Setters = { new Setter(WrapPanel.OrientationProperty, Orientation.Vertical) }
            });
            controlTheme.Children.Add(new Style(x => Placement(x, Dock.Left))
            {
                Setters = { new Setter(TemplatedControl.PaddingProperty, new Thickness(4.0, 0.0, 0.0, 0.0)) }
            });
            controlTheme.Children.Add(new Style(x => ItemsPresenterOf(x, Dock.Right))
            {
                Setters = { new Setter(DockPanel.DockProperty, Dock.Right) }
            });
            controlTheme.Children.Add(new Style(x => ItemsPresenterOf(x, Dock.Right).Child().OfType<WrapPanel>())
            {
                Setters = { new Setter(WrapPanel.OrientationProperty, Orientation.Vertical) }
            });
            controlTheme.Children.Add(new Style(x => Placement(x, Dock.Right))
            {
                Setters = { new Setter(TemplatedControl.PaddingProperty, new Thickness(0.0, 0.0, 4.0, 0.0)) }
            });
            return controlTheme;

            // Produces a selector for the themed control itself with TabStripPlacement equal to
            // the given side.
            static Selector Placement(Selector selector, Dock dock)
            {
                return selector.Nesting().PropertyEquals(TabControl.TabStripPlacementProperty, dock);
            }

            // Extends Placement across the template boundary to the ItemsPresenter named
            // PART_ItemsPresenter; renaming the presenter in BuildTabHostTemplate would stop these
            // styles from matching.
            static Selector ItemsPresenterOf(Selector selector, Dock dock)
            {
                return Placement(selector, dock).Template().OfType<ItemsPresenter>().Name("PART_ItemsPresenter");
            }
        }

        public static object BuildTabHostTemplate(INameScope nameScope)
        {
            // TemplateBindings pass the TabControl's alignment, border brush and thickness to the
            // Border, so the ThemeDockBorder resources set by the theme appear here.
            Border border = new Border();
            border.Bind(Layoutable.HorizontalAlignmentProperty, new TemplateBinding(Layoutable.HorizontalAlignmentProperty));
            border.Bind(Layoutable.VerticalAlignmentProperty, new TemplateBinding(Layoutable.VerticalAlignmentProperty));
            border.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty));
            border.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty));

            // The ItemsPresenter is added first so the DockPanel.Dock value from the placement
            // styles positions it; the ContentPresenter, added last, takes the remaining space
            // under DockPanel's default last-child fill.
            DockPanel dockPanel = new DockPanel();
            border.Child = dockPanel;

            ItemsPresenter itemsPresenter = new ItemsPresenter();
            dockPanel.Children.Add(itemsPresenter);
            itemsPresenter.Name = "PART_ItemsPresenter";
            // The name lets the theme's selectors match, and the registration lets the part be
            // found in the template's name scope.
            nameScope.Register("PART_ItemsPresenter", itemsPresenter);
            // The tab strip's panel follows the TabControl's ItemsPanel, which is the panel the
            // WrapPanel styles act on.
            itemsPresenter.Bind(ItemsPresenter.ItemsPanelProperty, new TemplateBinding(ItemsControl.ItemsPanelProperty));

            ContentPresenter contentPresenter = new ContentPresenter();
            dockPanel.Children.Add(contentPresenter);
            contentPresenter.Name = "PART_SelectedContentHost";
            nameScope.Register("PART_SelectedContentHost", contentPresenter);
            // Margin is set at template priority rather than as a local value.
            contentPresenter.SetValue(Layoutable.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0), BindingPriority.Template);
            contentPresenter.Bind(ContentPresenter.BackgroundProperty, new DynamicResourceExtension("ThemeDockBackgroundBrush"));
            contentPresenter.Bind(ContentPresenter.CornerRadiusProperty, new DynamicResourceExtension("ThemeDockAreaRadius"));
            contentPresenter.Bind(ContentPresenter.HorizontalContentAlignmentProperty, new TemplateBinding(TabControl.HorizontalContentAlignmentProperty));
            contentPresenter.Bind(ContentPresenter.VerticalContentAlignmentProperty, new TemplateBinding(TabControl.VerticalContentAlignmentProperty));
            // Content and ContentTemplate follow the TabControl's selected content, so switching
            // tabs swaps what this presenter shows.
            contentPresenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(TabControl.SelectedContentProperty));
            contentPresenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(TabControl.SelectedContentTemplateProperty));

            return border;
        }

        public static object BuildTabCustomizationDataTemplate(IServiceProvider serviceProvider)
        {
            // Each use of the template builds a root grid from the service provider; the settings
            // item is not passed to BuildRootGrid.
            return new FuncDataTemplate<TabCustomizationSettings>((settings, nameScope) => (Control)BuildRootGrid(serviceProvider));
        }
    }
}
