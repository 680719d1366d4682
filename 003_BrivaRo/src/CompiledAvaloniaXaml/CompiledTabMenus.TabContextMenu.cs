/*
 * Builds a tab context menu with four tab commands (float, close, close all, close all except),
 * then a separator, then four split commands, each split item carrying a 16x16 image. Each item
 * goes through AddMenuItem, which sets a translation key and binds Command, CommandParameter and,
 * when a visibility property is given, IsVisible. Every binding and the bitmap conversion receive
 * the same context created once per call.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data.Core;
using Avalonia.Markup.Xaml.Converters;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
using Avalonia.Media;
using DravaVel.UI.Common.Localization;

namespace CompiledAvaloniaXaml
{
    public partial class CompiledTabMenus
    {
        private partial class TabContextMenuFactory
        {
            public static object CreateTabContextMenu(IServiceProvider serviceProvider)
            {
                XamlIlContext.Context<ResourceDictionary> context = CreateContext(serviceProvider);
                ContextMenu menu = new ContextMenu();
                // Each control's BeginInit is matched by an EndInit only after its children and
                // properties are set, so the menu finishes initializing only after all nine
                // entries exist.
                menu.BeginInit();
                ItemCollection items = menu.Items;

                // Only Float, Close and the split items pass a visibility property; CloseAll and
                // CloseAllExcept pass null and keep the default IsVisible.
                AddMenuItem(context, items, "TAB_FLOAT", "Float", XamlIlTrampolines.fa, XamlIlHelpers.ev(), null);
                AddMenuItem(context, items, "TAB_CLOSE", "Close", XamlIlTrampolines.fb, XamlIlHelpers.ex(), null);
                AddMenuItem(context, items, "TAB_CLOSE_ALL", "CloseAll", XamlIlTrampolines.fc, null, null);
                AddMenuItem(context, items, "TAB_CLOSE_OTHERS", "CloseAllExcept", XamlIlTrampolines.fd, null, null);

                // The separator gets no bindings or key and sits between the close group and the
                // split group.
                Separator separator = new Separator();
                separator.BeginInit();
                items.Add(separator);
                separator.EndInit();

                // All four split items share one visibility property and differ only in command
                // name, delegate and icon path.
                AddMenuItem(context, items, "TAB_SPLIT_DOWN", "SplitDown", XamlIlTrampolines.fe, XamlIlHelpers.ez(), "/Images/bottom-dock.png");
                AddMenuItem(context, items, "TAB_SPLIT_UP", "SplitUp", XamlIlTrampolines.ff, XamlIlHelpers.ez(), "/Images/up-dock.png");
                AddMenuItem(context, items, "TAB_SPLIT_LEFT", "SplitLeft", XamlIlTrampolines.fg, XamlIlHelpers.ez(), "/Images/left-dock.png");
                AddMenuItem(context, items, "TAB_SPLIT_RIGHT", "SplitRight", XamlIlTrampolines.fh, XamlIlHelpers.ez(), "/Images/right-dock.png");

                menu.EndInit();
                return menu;
            }

            private static void AddMenuItem(XamlIlContext.Context<ResourceDictionary> context, ItemCollection items, string translationKey, string commandName, Action<object, object> execute, IPropertyInfo visibilityProperty, string iconPath)
            {
                MenuItem item = new MenuItem();
                item.BeginInit();
                // The item is added to the menu's collection while still in its init block, before
                // any key or binding is attached.
                items.Add(item);

                Translator.SetKey(item, translationKey);
                item.Bind(MenuItem.CommandProperty, CreateCommandBinding(context, commandName, execute));
                // A CompiledBindingExtension built with no path is used for the command parameter,
                // unlike the pathed command binding above it.
                item.Bind(MenuItem.CommandParameterProperty, new CompiledBindingExtension().ProvideValue(context));

                // When visibilityProperty is null no IsVisible binding is made, so the item stays
                // visible.
                if (visibilityProperty != null)
                {
                    item.Bind(Visual.IsVisibleProperty, CreatePropertyBinding(context, visibilityProperty));
                }

                if (iconPath != null)
                {
                    Image icon = new Image();
                    icon.BeginInit();
                    item.Icon = icon;
                    // The icon path string is turned into an IImage by Avalonia's bitmap
                    // converter, which is given the shared context and the invariant culture.
                    icon.Source = (IImage)new BitmapTypeConverter().ConvertFrom((ITypeDescriptorContext)context, CultureInfo.InvariantCulture, iconPath);
                    icon.Width = 16d;
                    icon.Height = 16d;
                    icon.EndInit();
                }

                item.EndInit();
            }

            private static CompiledBindingExtension CreateCommandBinding(XamlIlContext.Context<ResourceDictionary> context, string commandName, Action<object, object> execute)
            {
                // The path reads one property through an INotifyPropertyChanged accessor, then
                // resolves the named command with the supplied execute delegate; the two trailing
                // nulls are passed unset.
                CompiledBindingPath path = new CompiledBindingPathBuilder(1)
                    .Property(XamlIlHelpers.et(), PropertyInfoAccessorFactory.CreateInpcPropertyAccessor)
                    .Command(commandName, execute, null, null)
                    .Build();
                return new CompiledBindingExtension(path).ProvideValue(context);
            }

            private static CompiledBindingExtension CreatePropertyBinding(XamlIlContext.Context<ResourceDictionary> context, IPropertyInfo property)
            {
                // A single-step path reads the given property through an INotifyPropertyChanged
                // accessor.
                CompiledBindingPath path = new CompiledBindingPathBuilder(1)
                    .Property(property, PropertyInfoAccessorFactory.CreateInpcPropertyAccessor)
                    .Build();
                return new CompiledBindingExtension(path).ProvideValue(context);
            }
        }
    }
}
