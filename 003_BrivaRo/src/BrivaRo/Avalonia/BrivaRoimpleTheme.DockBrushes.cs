/*
 * Four public builders each return a SolidColorBrush whose Color is bound to a dock color resource
 * named by key, all through one shared helper. The helper resolves a dynamic resource against a
 * context made from the service provider, so the brush follows later changes to that resource.
 */
namespace BrivaRo.Avalonia;

using global::Avalonia;
using global::Avalonia.Markup.Xaml.MarkupExtensions;
using global::Avalonia.Media;
using global::Avalonia.Styling;
using System;

public partial class BrivaRoimpleTheme : Styles {
    private partial class ThemeBuilders {
        public static object BuildDockHighlightBrush(IServiceProvider serviceProvider) {
            return BuildDynamicColorBrush(serviceProvider, "ThemeDockHighlightColor");
        }

        public static object BuildDockForegroundBrush(IServiceProvider serviceProvider) {
            return BuildDynamicColorBrush(serviceProvider, "ThemeDockForeground");
        }

        public static object BuildDockBackgroundLowBrush(IServiceProvider serviceProvider) {
            return BuildDynamicColorBrush(serviceProvider, "ThemeDockBackgroundLowColor");
        }

        public static object BuildDockPreviewBackgroundBrush(IServiceProvider serviceProvider) {
            return BuildDynamicColorBrush(serviceProvider, "ThemeDockPreviewBackgroundColor");
        }

        private static SolidColorBrush BuildDynamicColorBrush(IServiceProvider serviceProvider, string colorResourceKey) {
            var context = CreateContext(serviceProvider);
            var brush = new SolidColorBrush();
            // The new brush is pushed as parent while the extension provides its value and popped
            // at the end, so the push and pop must stay paired.
            context.PushParent(brush);
            var colorResource = new DynamicResourceExtension(colorResourceKey);
            // The target property is set only around ProvideValue, so the extension produces a
            // value for a Color property, then cleared afterwards.
            context.ProvideTargetProperty = SolidColorBrush.ColorProperty;
            var binding = colorResource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            // Binding the result, rather than assigning it, ties the color to the resource instead
            // of taking a one-time snapshot.
            brush.Bind(SolidColorBrush.ColorProperty, binding);
            context.PopParent();
            return brush;
        }
    }
}
