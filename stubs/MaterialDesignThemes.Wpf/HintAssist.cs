// Stand-in for the MaterialDesignThemes.Wpf library, which NuGet does not serve here: only what this program uses.
using System.Windows;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// Attached hint (placeholder, a string or any content) and helper text (a line under the
    /// field, used for validation messages) on text boxes, combo boxes and date pickers.
    /// </summary>
    public static class HintAssist
    {
        public static readonly DependencyProperty HintProperty = DependencyProperty.RegisterAttached(
            "Hint", typeof(object), typeof(HintAssist), new FrameworkPropertyMetadata(null));

        public static object GetHint(DependencyObject element) => element.GetValue(HintProperty);

        public static void SetHint(DependencyObject element, object value) => element.SetValue(HintProperty, value);

        public static readonly DependencyProperty HelperTextProperty = DependencyProperty.RegisterAttached(
            "HelperText", typeof(string), typeof(HintAssist), new FrameworkPropertyMetadata(null));

        public static string GetHelperText(DependencyObject element) => (string)element.GetValue(HelperTextProperty);

        public static void SetHelperText(DependencyObject element, string value) => element.SetValue(HelperTextProperty, value);
    }
}
