/*
 * Builds, in code, the control themes and templates for tab items and host windows, plus helper
 * objects: a drag behavior collection, left-aligned tab grids, a count converter and a tab strip
 * item. Each builder takes an IServiceProvider and returns object. The two template builders read
 * an INameScope from that provider, and the two theme builders supply one by wrapping the scope
 * their FuncControlTemplate receives with CreateTemplateServices. Each control created here is
 * configured between BeginInit and EndInit, with children ended before their parents.
 */
using System;
using System.ComponentModel.Design;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Avalonia.Xaml.Interactivity;
using BrivaRo.Avalonia.Behaviors;
using BrivaRo.Avalonia.Controls;
using BrivaRo.Avalonia.Converters;
using BrivaRo.Avalonia.Panels;

namespace BrivaRo.Avalonia;

public partial class BrivaRoimpleTheme : Styles
{
    private partial class ThemeBuilders
    {
        /// <summary>
        /// Wraps one drag behavior in a BehaviorCollection. Both thresholds are set to 3 at
        /// Template priority, so a style or local value can override them.
        /// </summary>
        public static object CreateTabDragBehaviors(IServiceProvider serviceProvider)
        {
            var behaviors = new BehaviorCollection();
            var dragBehavior = new DockableTabDragBehavior();
            dragBehavior.SetValue(DockableTabDragBehavior.HorizontalDragThresholdProperty, 3d, BindingPriority.Template);
            dragBehavior.SetValue(DockableTabDragBehavior.VerticalDragThresholdProperty, 3d, BindingPriority.Template);
            behaviors.Add(dragBehavior);
            return behaviors;
        }

        public static object CreateLeftOffsetTabGrid(IServiceProvider serviceProvider)
        {
            var tabGrid = new TabGrid();
            tabGrid.BeginInit();
            // Template priority lets a style or local value replace the left alignment.
            tabGrid.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left, BindingPriority.Template);
            // Classes.Set adds offsetLeft when OnPlatformExtension reports the OSX option and
            // removes it otherwise, so styles keyed on that class apply only on macOS.
            tabGrid.Classes.Set("offsetLeft", OnPlatformExtension.ShouldProvideOption("OSX"));
            tabGrid.EndInit();
            return tabGrid;
        }

        public static object CreateGreaterThanOneConverter(IServiceProvider serviceProvider)
        {
            return new GreaterThanOneConverter();
        }

        /// <summary>
        /// Returns a new TabGrid set up the same way as CreateLeftOffsetTabGrid, a fresh instance
        /// on each call.
        /// </summary>
        public static object CreateLeftOffsetTabGridCopy(IServiceProvider serviceProvider)
        {
            var tabGrid = new TabGrid();
            tabGrid.BeginInit();
            tabGrid.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left, BindingPriority.Template);
            tabGrid.Classes.Set("offsetLeft", OnPlatformExtension.ShouldProvideOption("OSX"));
            tabGrid.EndInit();
            return tabGrid;
        }

        public static object CreateDockableStripItem(IServiceProvider serviceProvider)
        {
            var stripItem = new DockableAreaStripItem();
            stripItem.BeginInit();
            // Dock Top is set at Template priority, so a style can override it, and it only takes
            // effect when the parent is a DockPanel.
            stripItem.SetValue(DockPanel.DockProperty, Dock.Top, BindingPriority.Template);
            // Finds the nearest TabItem in the logical tree and reads its Content, so the strip
            // item gets the object the tab hosts rather than its header.
            var dockableBinding = new Binding("Content")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                {
                    AncestorType = typeof(TabItem),
                    Tree = TreeType.Logical
                }
            };
            stripItem.Bind(DockableAreaStripItem.DockableProperty, dockableBinding);
            stripItem.EndInit();
            return stripItem;
        }

        public static object CreateTabItemTheme(IServiceProvider serviceProvider)
        {
            var theme = new ControlTheme(typeof(TabItem));
            // A transparent brush keeps the tab's background hit-testable but shows no colour.
            theme.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent)));
            theme.Setters.Add(new Setter(TemplatedControl.BorderBrushProperty, new ImmutableSolidColorBrush(Colors.Transparent)));
            // Zero border, padding and margin reach the template's Border through
            // TemplateBindings, so a tab has no built-in spacing unless a style sets these.
            theme.Setters.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)));
            theme.Setters.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(0)));
            theme.Setters.Add(new Setter(Layoutable.MarginProperty, new Thickness(0)));
            theme.Setters.Add(new Setter(TemplatedControl.ForegroundProperty, new ImmutableSolidColorBrush(Colors.White)));
            theme.Setters.Add(new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch));
            theme.Setters.Add(new Setter(Layoutable.MinWidthProperty, 10d));
            theme.Setters.Add(new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            // The template is built anew for each TabItem. The name scope given to the
            // FuncControlTemplate is wrapped by CreateTemplateServices so that
            // CreateTabItemTemplate can register Presenter in it.
            theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty,
                new FuncControlTemplate((_, nameScope) => (Control)CreateTabItemTemplate(CreateTemplateServices(nameScope)))));
            return theme;
        }

        public static object CreateTabItemTemplate(IServiceProvider serviceProvider)
        {
            // A null provider, or one without an INameScope, leaves nameScope null; the Register
            // calls below are then skipped through ?. instead of throwing.
            var nameScope = serviceProvider?.GetService(typeof(INameScope)) as INameScope;

            var border = new Border();
            border.BeginInit();
            border.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty));
            border.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty));
            border.Bind(Decorator.PaddingProperty, new TemplateBinding(TemplatedControl.PaddingProperty));
            // The background is fixed to transparent rather than template-bound, so the TabItem's
            // Background setter does not reach this Border.
            border.SetValue(Border.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent), BindingPriority.Template);
            border.Bind(Layoutable.MarginProperty, new TemplateBinding(Layoutable.MarginProperty));

            var presenter = new ContentPresenter();
            presenter.BeginInit();
            border.Child = presenter;
            presenter.Name = "Presenter";
            nameScope?.Register("Presenter", presenter);
            presenter.Bind(Layoutable.HorizontalAlignmentProperty, new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty));
            // The presenter shows the TabItem's Header and HeaderTemplate, not its Content.
            presenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(HeaderedContentControl.HeaderProperty));
            presenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(HeaderedContentControl.HeaderTemplateProperty));
            presenter.Bind(Layoutable.VerticalAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty));
            presenter.EndInit();

            border.EndInit();
            return border;
        }

        public static object CreateHostWindowTheme(IServiceProvider serviceProvider)
        {
            var theme = new ControlTheme(typeof(HostWindow));
            // Binds to the FontFamily of the templated parent.
            theme.Setters.Add(new Setter(TemplatedControl.FontFamilyProperty,
                new Binding("FontFamily") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent) }));
            theme.Setters.Add(new Setter(Window.WindowStateProperty, WindowState.Normal));
            theme.Setters.Add(new Setter(Layoutable.UseLayoutRoundingProperty, true));
            theme.Setters.Add(new Setter(Layoutable.MinWidthProperty, 250d));
            // The title reads Region.ValidDockable from the DataContext, and shows the
            // FallbackValue Window when that path cannot be resolved.
            theme.Setters.Add(new Setter(Window.TitleProperty,
                new Binding("Region.ValidDockable") { FallbackValue = "Window" }));
            // ThemeDockForegroundBrush is resolved as a dynamic resource, so replacing the
            // resource updates the foreground.
            theme.Setters.Add(new Setter(TextBlock.ForegroundProperty, new DynamicResourceExtension("ThemeDockForegroundBrush")));
            theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty,
                new FuncControlTemplate((_, nameScope) => (Control)CreateHostWindowTemplate(CreateTemplateServices(nameScope)))));
            return theme;
        }

        public static object CreateHostWindowTemplate(IServiceProvider serviceProvider)
        {
            var nameScope = serviceProvider?.GetService(typeof(INameScope)) as INameScope;

            // The tree nests a LayoutTransformControl, then the PART_ResizeBorder panel, then a
            // VisualLayerManager. The manager's chrome overlay holds PART_TitleBar, and its child
            // is PART_DockableRegion, which holds PART_DockableArea.
            var layoutTransform = new LayoutTransformControl();
            layoutTransform.BeginInit();

            var resizeBorder = new Panel();
            resizeBorder.BeginInit();
            layoutTransform.Child = resizeBorder;
            resizeBorder.Name = "PART_ResizeBorder";
            nameScope?.Register("PART_ResizeBorder", resizeBorder);
            resizeBorder.Bind(Panel.BackgroundProperty, new DynamicResourceExtension("ThemeBackgroundBrush"));

            var layerManager = new VisualLayerManager();
            layerManager.BeginInit();
            resizeBorder.Children.Add(layerManager);

            var titleBar = new HostWindowTitleBar();
            titleBar.BeginInit();
            // The title bar goes into the chrome overlay layer, which is drawn above the layer
            // manager's child, so it takes no part in the region's layout.
            layerManager.ChromeOverlayLayer.Add(titleBar);
            titleBar.Name = "PART_TitleBar";
            nameScope?.Register("PART_TitleBar", titleBar);
            titleBar.EndInit();

            var dockableRegion = new DockableAreaRegion();
            dockableRegion.BeginInit();
            layerManager.Child = dockableRegion;
            dockableRegion.Name = "PART_DockableRegion";
            nameScope?.Register("PART_DockableRegion", dockableRegion);

            var dockableArea = new DockableArea();
            dockableArea.BeginInit();
            dockableRegion.DockableArea = dockableArea;
            dockableArea.Name = "PART_DockableArea";
            nameScope?.Register("PART_DockableArea", dockableArea);
            dockableArea.EndInit();

            // EndInit calls run innermost first, matching the nesting, so each parent finishes
            // initializing after its children.
            dockableRegion.EndInit();
            layerManager.EndInit();
            resizeBorder.EndInit();
            layoutTransform.EndInit();
            return layoutTransform;
        }

        /// <summary>
        /// Puts the name scope in a ServiceContainer so that builders taking a plain
        /// IServiceProvider can fetch it with GetService(typeof(INameScope)).
        /// </summary>
        private static IServiceProvider CreateTemplateServices(INameScope nameScope)
        {
            var services = new ServiceContainer();
            services.AddService(typeof(INameScope), nameScope);
            return services;
        }
    }
}
