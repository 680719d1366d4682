/*
 * Builds a tab context menu in code: four tab commands, a separator, then four split commands that
 * each carry a 16x16 icon. Every item goes through AddItem, which sets its translation key, binds
 * Command to a named method on the data context, binds CommandParameter to the data context
 * itself, and can bind visibility to a property. One shared context keeps a parent stack, and each
 * PushParent is matched by a PopParent before EndInit. This way bindings and converters resolved
 * for a nested object see the correct parent.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Core;
using Avalonia.Markup.Xaml.Converters;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
using Avalonia.Media;
using CompiledAvaloniaXaml;
using DravaVel.UI.Common.Localization;

#nullable disable
namespace BrivaRo.Avalonia
{
    public partial class BrivaRoimpleTheme : global::Avalonia.Styling.Styles
    {
        private partial class ThemeBuilders
        {
            public static object BuildTabContextMenu(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var menu = new ContextMenu();
                menu.BeginInit();
                context.PushParent(menu);

                // Sets the target property only while ProvideValue runs, then clears it so the
                // next binding does not pick up a stale target.
                IBinding Provide(CompiledBindingExtension binding, AvaloniaProperty target)
                {
                    context.ProvideTargetProperty = target;
                    var provided = binding.ProvideValue(context);
                    context.ProvideTargetProperty = null;
                    return provided;
                }

                // One-step path read through a property-changed accessor, so the bound value
                // updates when the source property raises a change.
                CompiledBindingExtension PathBinding(IPropertyInfo property) =>
                    new CompiledBindingExtension(new CompiledBindingPathBuilder(1)
                        .Property(property, PropertyInfoAccessorFactory.CreateInpcPropertyAccessor)
                        .Build());

                // Reads one property and then adds a command node that calls execute under
                // methodName, with no can-execute check.
                CompiledBindingExtension CommandBinding(string methodName, Action<object, object> execute) =>
                    new CompiledBindingExtension(new CompiledBindingPathBuilder(1)
                        .Property(XamlIlHelpers.et(), PropertyInfoAccessorFactory.CreateInpcPropertyAccessor)
                        .Command(methodName, execute, null, null)
                        .Build());

                void AddItem(string key, string methodName, Action<object, object> execute, IPropertyInfo visibility, string iconPath)
                {
                    var item = new MenuItem();
                    item.BeginInit();
                    // The item joins the menu before its bindings are set, so it already has a
                    // parent when they are provided.
                    menu.Items.Add(item);
                    context.PushParent(item);
                    Translator.SetKey(item, key);
                    item.Bind(MenuItem.CommandProperty, Provide(CommandBinding(methodName, execute), MenuItem.CommandProperty));
                    // A binding with no path resolves to the data context itself, which becomes
                    // the command argument.
                    item.Bind(MenuItem.CommandParameterProperty, Provide(new CompiledBindingExtension(), MenuItem.CommandParameterProperty));
                    // A null visibility leaves IsVisible at its default, so the item always shows.
                    if (visibility != null)
                    {
                        item.Bind(Visual.IsVisibleProperty, Provide(PathBinding(visibility), Visual.IsVisibleProperty));
                    }

                    if (iconPath != null)
                    {
                        var icon = new Image();
                        icon.BeginInit();
                        item.Icon = icon;
                        context.PushParent(icon);
                        // The context is passed as the type-descriptor context the converter uses
                        // to turn the path string into a bitmap.
                        icon.Source = (IImage)new BitmapTypeConverter().ConvertFrom((ITypeDescriptorContext)context, CultureInfo.InvariantCulture, iconPath);
                        icon.Width = 16d;
                        icon.Height = 16d;
                        context.PopParent();
                        icon.EndInit();
                    }

                    context.PopParent();
                    item.EndInit();
                }

                AddItem("TAB_FLOAT", "Float", XamlIlTrampolines.fa, XamlIlHelpers.ev(), null);
                AddItem("TAB_CLOSE", "Close", XamlIlTrampolines.fb, XamlIlHelpers.ex(), null);
                // Close All and Close Others get no visibility binding and always show.
                AddItem("TAB_CLOSE_ALL", "CloseAll", XamlIlTrampolines.fc, null, null);
                AddItem("TAB_CLOSE_OTHERS", "CloseAllExcept", XamlIlTrampolines.fd, null, null);

                var separator = new Separator();
                separator.BeginInit();
                menu.Items.Add(separator);
                separator.EndInit();

                // All four split items bind to the same visibility property, so they appear or
                // hide together.
                AddItem("TAB_SPLIT_DOWN", "SplitDown", XamlIlTrampolines.fe, XamlIlHelpers.ez(), "/Images/bottom-dock.png");
                AddItem("TAB_SPLIT_UP", "SplitUp", XamlIlTrampolines.ff, XamlIlHelpers.ez(), "/Images/up-dock.png");
                AddItem("TAB_SPLIT_LEFT", "SplitLeft", XamlIlTrampolines.fg, XamlIlHelpers.ez(), "/Images/left-dock.png");
                AddItem("TAB_SPLIT_RIGHT", "SplitRight", XamlIlTrampolines.fh, XamlIlHelpers.ez(), "/Images/right-dock.png");

                // Matches the PushParent of the menu done before any item was added.
                context.PopParent();
                menu.EndInit();
                return menu;
            }
        }
    }
}
