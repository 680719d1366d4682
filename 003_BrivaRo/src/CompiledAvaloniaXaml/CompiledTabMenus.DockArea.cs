/*
 * Builds the visual tree of a dockable area's control template as one object graph: a rounded,
 * clipped border holding a grid with two layers. The first layer is a 3×3 overlay of named
 * dock-preview borders, and the second is a tab control showing the templated parent's dockables
 * plus a fallback view for when there are none. Styles attached to the root give tabs drag
 * behaviour and a drag-specific items panel whenever the tab control carries the "draggable"
 * class. Deferred factories build panels, templates, behaviours, the converter and the tab-item
 * theme on demand, and all of them share the same service provider.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Styling;
using Avalonia.Xaml.Interactivity;
using BrivaRo.Avalonia.Controls;
using BrivaRo.Avalonia.Panels;

namespace CompiledAvaloniaXaml;

public partial class CompiledTabMenus
{
    private partial class DockAreaBuildClosure
    {
        public static object BuildDockAreaRoot(IServiceProvider serviceProvider)
        {
            // May be null; every later Register call uses ?. so the tree is still built, but the
            // named parts then cannot be found through a name scope.
            INameScope? nameScope = (INameScope?)serviceProvider.GetService(typeof(INameScope));
            // A single instance is shared by every binding below, so each one resolves against the
            // control that owns this template.
            RelativeSource templatedParent = new RelativeSource(RelativeSourceMode.TemplatedParent);

            Border root = new Border();
            // Resource observables keep the background and corner radius in step with theme
            // changes, because a one-time lookup would not update.
            root.Bind(Border.BackgroundProperty, root.GetResourceObservable("ThemeDockBackgroundLowColor"));
            root.Bind(Border.CornerRadiusProperty, root.GetResourceObservable("ThemeDockAreaRadius"));
            root[!Border.BorderBrushProperty] = new TemplateBinding(TemplatedControl.BorderBrushProperty);
            root.SetValue(Visual.ClipToBoundsProperty, true, BindingPriority.Template);
            root[!Border.BorderThicknessProperty] = new TemplateBinding(TemplatedControl.BorderThicknessProperty);

            // Only TabItems that are direct children of a TabControl with the "draggable" class
            // match, so tabs outside such a control get no drag behaviours.
            Style draggableTabStyle = new Style(x => x.Is<TabControl>().Class("draggable").Child().Is<TabItem>());
            draggableTabStyle.Setters.Add(new Setter(Visual.ZIndexProperty, 0));
            // A BehaviorCollectionTemplate is used so each matching TabItem gets its own
            // collection built by BuildTabDragBehaviors, rather than one collection shared across
            // items.
            draggableTabStyle.Setters.Add(new Setter(Interaction.BehaviorsProperty, new BehaviorCollectionTemplate
            {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<BehaviorCollection>(BuildTabDragBehaviors, serviceProvider)
            }));
            root.Styles.Add(draggableTabStyle);

            // The pressed tab is raised to ZIndex 1 over its siblings at 0, so the tab being
            // pressed draws on top of its neighbours.
            Style pressedTabStyle = new Style(x => x.Is<TabControl>().Class("draggable").Child().Is<TabItem>().Class(":pressed"));
            pressedTabStyle.Setters.Add(new Setter(Visual.ZIndexProperty, 1));
            root.Styles.Add(pressedTabStyle);

            Style draggablePanelStyle = new Style(x => x.Is<TabControl>().Class("draggable"));
            draggablePanelStyle.Setters.Add(new Setter(ItemsControl.ItemsPanelProperty, new ItemsPanelTemplate
            {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(BuildDraggableTabsPanel, serviceProvider)
            }));
            root.Styles.Add(draggablePanelStyle);

            // Inside a TabControl marked "overTab", TabGrid descendants with "offsetLeft" are
            // shifted right by 75 units.
            Style offsetLeftStyle = new Style(x => x.Is<TabControl>().Class("overTab").Descendant().Is<TabGrid>().Class("offsetLeft"));
            offsetLeftStyle.Setters.Add(new Setter(Layoutable.MarginProperty, new Thickness(75, 0, 0, 0)));
            root.Styles.Add(offsetLeftStyle);

            Grid layoutGrid = new Grid();
            root.Child = layoutGrid;

            Grid previewGrid = new Grid();
            layoutGrid.Children.Add(previewGrid);
            previewGrid.ColumnDefinitions = new ColumnDefinitions("*,*,*");
            previewGrid.RowDefinitions = new RowDefinitions("*,*,*");
            // A ZIndex of 9999 keeps the preview overlay above the content grid, even though the
            // overlay is added to layoutGrid first.
            previewGrid.SetValue(Visual.ZIndexProperty, 9999, BindingPriority.Template);

            Border topPreview = new Border();
            previewGrid.Children.Add(topPreview);
            topPreview.Classes.Add("dockPreview");
            // Row 0 spanning all three columns makes this the top strip of the 3×3 grid.
            topPreview.SetValue(Grid.RowProperty, 0, BindingPriority.Template);
            topPreview.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
            topPreview.SetValue(Grid.ColumnSpanProperty, 3, BindingPriority.Template);
            topPreview.Name = "TopPreview";
            nameScope?.Register("TopPreview", topPreview);

            Border leftPreview = new Border();
            previewGrid.Children.Add(leftPreview);
            leftPreview.Classes.Add("dockPreview");
            leftPreview.SetValue(Grid.RowProperty, 0, BindingPriority.Template);
            leftPreview.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
            // Column 0 spanning three rows forms the left strip, and the right preview below
            // mirrors it in column 2.
            leftPreview.SetValue(Grid.RowSpanProperty, 3, BindingPriority.Template);
            leftPreview.Name = "LeftPreview";
            nameScope?.Register("LeftPreview", leftPreview);

            Border rightPreview = new Border();
            previewGrid.Children.Add(rightPreview);
            rightPreview.Classes.Add("dockPreview");
            rightPreview.SetValue(Grid.RowProperty, 0, BindingPriority.Template);
            rightPreview.SetValue(Grid.ColumnProperty, 2, BindingPriority.Template);
            rightPreview.SetValue(Grid.RowSpanProperty, 3, BindingPriority.Template);
            rightPreview.Name = "RightPreview";
            nameScope?.Register("RightPreview", rightPreview);

            Border bottomPreview = new Border();
            previewGrid.Children.Add(bottomPreview);
            bottomPreview.Classes.Add("dockPreview");
            // Row 2 spanning three columns forms the bottom strip.
            bottomPreview.SetValue(Grid.RowProperty, 2, BindingPriority.Template);
            bottomPreview.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
            bottomPreview.SetValue(Grid.ColumnSpanProperty, 3, BindingPriority.Template);
            bottomPreview.Name = "BottomPreview";
            nameScope?.Register("BottomPreview", bottomPreview);

            Border centerPreview = new Border();
            previewGrid.Children.Add(centerPreview);
            centerPreview.Classes.Add("dockPreview");
            centerPreview.SetValue(Grid.RowProperty, 0, BindingPriority.Template);
            centerPreview.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
            // Spanning all rows and columns, the center preview covers the whole overlay,
            // overlapping the four edge previews.
            centerPreview.SetValue(Grid.RowSpanProperty, 3, BindingPriority.Template);
            centerPreview.SetValue(Grid.ColumnSpanProperty, 3, BindingPriority.Template);
            centerPreview.Name = "CenterPreview";
            nameScope?.Register("CenterPreview", centerPreview);

            Grid contentGrid = new Grid();
            // The converter is added to contentGrid's own resources, so the FindResource call on
            // contentGrid further down resolves this key from contentGrid itself.
            layoutGrid.Children.Add(contentGrid);
            ((ResourceDictionary)contentGrid.Resources).AddDeferred(
                "Converter",
                XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(BuildDraggableConverter, serviceProvider));

            TabControl tabControl = new TabControl();
            contentGrid.Children.Add(tabControl);
            tabControl.Name = "PART_TabControl";
            nameScope?.Register("PART_TabControl", tabControl);
            tabControl.Bind(StyledElement.ThemeProperty, tabControl.GetResourceObservable("CalroNiaTabControlTheme"));

            // The "draggable" class follows the parent's dockable count passed through the
            // converter, and that class switches on every draggable style above.
            Binding draggableBinding = new Binding("Dockables.Count")
            {
                Converter = (IValueConverter?)contentGrid.FindResource("Converter"),
                RelativeSource = templatedParent
            };
            tabControl.BindClass("draggable", draggableBinding, null!);

            // TwoWay binding lets a tab click write back to the parent's ActiveDockable, while a
            // change to ActiveDockable in code selects the matching tab.
            tabControl[!SelectingItemsControl.SelectedItemProperty] = new Binding("ActiveDockable")
            {
                RelativeSource = templatedParent,
                Mode = BindingMode.TwoWay
            };
            tabControl[!ItemsControl.ItemsSourceProperty] = new TemplateBinding(DockableArea.DockablesProperty);
            tabControl[!TabControl.TabStripPlacementProperty] = new TemplateBinding(DockableArea.TabPlacementProperty);
            // The items panel and item template are set at Template priority on the tab control
            // itself.
            tabControl.SetValue(ItemsControl.ItemsPanelProperty, new ItemsPanelTemplate
            {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(BuildTabsPanel, serviceProvider)
            }, BindingPriority.Template);
            tabControl.SetValue(ItemsControl.ItemTemplateProperty, new DataTemplate
            {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(BuildTabItemTemplate, serviceProvider)
            }, BindingPriority.Template);

            // The deferred entry is keyed by the TabItem type, so the theme built by
            // BuildTabItemTheme is looked up by type for tabs inside this control.
            ResourceDictionary tabControlResources = new ResourceDictionary();
            tabControlResources.AddDeferred(
                typeof(TabItem),
                XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(BuildTabItemTheme, serviceProvider));
            tabControl.Resources = tabControlResources;

            Grid fallbackGrid = new Grid();
            contentGrid.Children.Add(fallbackGrid);
            // The "!" negation makes the fallback visible only when Dockables.Count is zero. For
            // example, a count of 0 yields true and a count of 3 yields false.
            fallbackGrid[!Visual.IsVisibleProperty] = new Binding("!Dockables.Count")
            {
                RelativeSource = templatedParent
            };

            Button closeButton = new Button();
            fallbackGrid.Children.Add(closeButton);
            closeButton.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Right, BindingPriority.Template);
            closeButton.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Top, BindingPriority.Template);
            closeButton.SetValue(Layoutable.MarginProperty, new Thickness(5, 5, 5, 5), BindingPriority.Template);
            // The double negation turns FallbackContent into a bool: null gives false, which hides
            // the button, and any object gives true.
            closeButton[!Visual.IsVisibleProperty] = new Binding("!!FallbackContent")
            {
                RelativeSource = templatedParent
            };
            closeButton.Classes.Add("CloseDockableAreaButton");
            // The button runs the parent's CloseHost command, so it only works if the parent
            // exposes that property.
            closeButton[!Button.CommandProperty] = new Binding("CloseHost")
            {
                RelativeSource = templatedParent
            };

            ContentPresenter fallbackPresenter = new ContentPresenter();
            fallbackGrid.Children.Add(fallbackPresenter);
            // The fallback content comes from the templated parent and is shown only while the
            // fallback grid is visible.
            fallbackPresenter[!ContentPresenter.ContentProperty] = new Binding("FallbackContent")
            {
                RelativeSource = templatedParent
            };

            // The tree is returned as object to fit the deferred-factory signature.
            return root;
        }
    }
}
