/*
 * Builds, in code, the Avalonia parts a color picker theme uses for text boxes and tabs: a clear
 * button for a TextBox, a password reveal toggle wrapped in a panel, a ControlTheme for TabItem,
 * and the template that theme gives each tab. Every builder turns its IServiceProvider into a
 * context through CreateContext and uses it to resolve static resources, reflection bindings and
 * name registration. BuildTabItemTheme passes BuildTabItemTemplate to a deferred factory, so the
 * template method runs for each templated TabItem rather than once. Each control is built between
 * BeginInit and EndInit.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace ColorPicker.AvaloniaUI.Templates;

public partial class VelnovioPerfectColorPickerTheme : Styles
{
    private partial class ThemeBuilders
    {
        public static object BuildTextBoxClearButton(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            var clearButton = new Button();
            clearButton.BeginInit();
            // The "$parent[TextBox]" path binds to Clear on the nearest TextBox ancestor; placed
            // anywhere without such an ancestor, the binding finds no source.
            clearButton.Bind(Button.CommandProperty,
                new ReflectionBindingExtension("$parent[TextBox].Clear").ProvideValue(context));
            // With Focusable false, clicking the button does not move keyboard focus away from the
            // text box. Values set at Template priority lose to local values set on the button.
            clearButton.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);
            var clearTheme = new StaticResourceExtension("TextBoxClearButtonTheme").ProvideValue(context);
            // The "as" cast yields null when the resource is not a ControlTheme, so the button
            // then gets no theme from this line.
            clearButton.SetValue(StyledElement.ThemeProperty, clearTheme as ControlTheme, BindingPriority.Template);
            clearButton.SetValue(Visual.ClipToBoundsProperty, true, BindingPriority.Template);
            clearButton.EndInit();
            return clearButton;
        }

        /// <summary>
        /// Returns a Panel with 4-unit left and right margins holding one ToggleButton; the panel,
        /// not the button, carries the tooltip styles.
        /// </summary>
        public static object BuildPasswordRevealButton(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            var panel = new Panel();
            panel.BeginInit();
            panel.SetValue(Layoutable.MarginProperty, new Thickness(4d, 0d, 4d, 0d), BindingPriority.Template);
            // These two styles match IsChecked true and false, so the tooltip text flips with the
            // toggle. IsChecked is a nullable bool, and when it is null neither style matches and
            // no tooltip is set here.
            panel.Styles.Add(
                new Style(x => x.OfType<ToggleButton>().PropertyEquals(ToggleButton.IsCheckedProperty, true))
                {
                    Setters = { new Setter(ToolTip.TipProperty, "Hide Password") }
                });
            panel.Styles.Add(
                new Style(x => x.OfType<ToggleButton>().PropertyEquals(ToggleButton.IsCheckedProperty, false))
                {
                    Setters = { new Setter(ToolTip.TipProperty, "Show Password") }
                });

            var revealButton = new ToggleButton();
            revealButton.BeginInit();
            panel.Children.Add(revealButton);
            revealButton.SetValue(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent), BindingPriority.Template);
            revealButton.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);
            // TwoWay lets a click write back to the TextBox's RevealPassword, while changes made
            // on the TextBox move the toggle, and with it the tooltip.
            revealButton.Bind(ToggleButton.IsCheckedProperty,
                new ReflectionBindingExtension("$parent[TextBox].RevealPassword")
                {
                    Mode = BindingMode.TwoWay
                }.ProvideValue(context));
            var revealTheme = new StaticResourceExtension("PasswordBoxRevealButtonTheme").ProvideValue(context);
            // Same null fallback as the clear button if the resource is not a ControlTheme.
            revealButton.SetValue(StyledElement.ThemeProperty, revealTheme as ControlTheme, BindingPriority.Template);
            revealButton.SetValue(Visual.ClipToBoundsProperty, true, BindingPriority.Template);
            revealButton.EndInit();

            // The panel finishes initializing after its child, which has already ended its own
            // init.
            panel.EndInit();
            return panel;
        }

        public static object BuildTabItemTheme(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            var theme = new ControlTheme { TargetType = typeof(TabItem) };

            // Dynamic resources are looked up from where each TabItem sits and update when the
            // resource changes, unlike the static lookups in the button builders.
            theme.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("ColorPickerBackgroundColor")));
            theme.Setters.Add(new Setter(TemplatedControl.FontSizeProperty, new DynamicResourceExtension("FontSizeNormal")));
            theme.Setters.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("ThemeForegroundLowBrush")));
            theme.Setters.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("ColorPickerBorderMidBrush")));
            theme.Setters.Add(new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Left));
            theme.Setters.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(4d, 4d, 4d, 4d)));
            // The default border is top only, 1 unit thick; the first and last tab styles below
            // add the outer side edges.
            theme.Setters.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0d, 1d, 0d, 0d)));
            theme.Setters.Add(new Setter(Layoutable.MarginProperty, new Thickness(0d, 0d, 0d, 0d)));
            // Each TabItem gets its own presenter built by BuildTabItemTemplate.
            theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
            {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(BuildTabItemTemplate, context)
            }));

            // Each child style starts at the TabItem itself (Nesting) and goes into its template
            // to the presenter named PART_ContentPresenter, the name BuildTabItemTemplate
            // registers; renaming either side breaks these selectors.
            theme.Children.Add(
                new Style(x => x.Nesting().Class(":disabled").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
                {
                    Setters = { new Setter(Visual.OpacityProperty, new DynamicResourceExtension("ThemeDisabledOpacity")) }
                });
            // This style and the next share one selector; together a selected tab gets both the
            // selected background and the stronger foreground brush.
            theme.Children.Add(
                new Style(x => x.Nesting().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
                {
                    Setters = { new Setter(ContentPresenter.BackgroundProperty, new DynamicResourceExtension("ColorPickerTabSelectedBrush")) }
                });
            theme.Children.Add(
                new Style(x => x.Nesting().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
                {
                    Setters = { new Setter(ContentPresenter.ForegroundProperty, new DynamicResourceExtension("ThemeForegroundBrush")) }
                });
            // When the strip is docked right, header content aligns right instead of the Left
            // default set above.
            theme.Children.Add(
                new Style(x => x.Nesting().PropertyEquals(TabItem.TabStripPlacementProperty, Dock.Right))
                {
                    Setters = { new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Right) }
                });
            theme.Children.Add(
                new Style(x => x.Nesting().Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
                {
                    Setters = { new Setter(ContentPresenter.BorderThicknessProperty, new Thickness(0d, 1d, 0d, 0d)) }
                });
            // NthChild(0, 1) matches only the first tab (step 0, offset 1), giving it a 5-unit
            // top-left corner and a left border. The next style does the same for the last tab on
            // the right; with a single tab both styles match and set the same two properties.
            theme.Children.Add(
                new Style(x => x.Nesting().NthChild(0, 1).Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
                {
                    Setters =
                    {
                        new Setter(ContentPresenter.CornerRadiusProperty, new CornerRadius(5d, 0d, 0d, 0d)),
                        new Setter(ContentPresenter.BorderThicknessProperty, new Thickness(1d, 1d, 0d, 0d))
                    }
                });
            theme.Children.Add(
                new Style(x => x.Nesting().NthLastChild(0, 1).Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
                {
                    Setters =
                    {
                        new Setter(ContentPresenter.CornerRadiusProperty, new CornerRadius(0d, 5d, 0d, 0d)),
                        new Setter(ContentPresenter.BorderThicknessProperty, new Thickness(0d, 1d, 1d, 0d))
                    }
                });

            return theme;
        }

        /// <summary>
        /// Called through the deferred factory for each TabItem, so every tab gets its own
        /// presenter, registered in the context's name scope under the name the theme selectors
        /// use.
        /// </summary>
        public static object BuildTabItemTemplate(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            var contentPresenter = new ContentPresenter();
            contentPresenter.BeginInit();
            contentPresenter.Name = "PART_ContentPresenter";
            context.AvaloniaNameScope.Register("PART_ContentPresenter", contentPresenter);
            // These template bindings carry the TabItem's padding, alignments, brushes and border
            // thickness to the presenter, so the theme setters on the TabItem show up on screen.
            contentPresenter.Bind(ContentPresenter.PaddingProperty, new TemplateBinding(TemplatedControl.PaddingProperty));
            contentPresenter.Bind(ContentPresenter.HorizontalContentAlignmentProperty, new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty));
            contentPresenter.Bind(ContentPresenter.VerticalContentAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty));
            contentPresenter.Bind(ContentPresenter.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));
            contentPresenter.Bind(ContentPresenter.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty));
            contentPresenter.Bind(ContentPresenter.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty));
            // The presenter shows the item's Header and HeaderTemplate; the item's Content is not
            // presented by this template.
            contentPresenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(HeaderedContentControl.HeaderProperty));
            contentPresenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(HeaderedContentControl.HeaderTemplateProperty));
            contentPresenter.EndInit();
            return contentPresenter;
        }
    }
}
