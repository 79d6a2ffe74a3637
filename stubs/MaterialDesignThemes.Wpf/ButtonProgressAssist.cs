// Stand-in for the MaterialDesignThemes.Wpf library, which NuGet does not serve here: only what this program uses.
using System.Windows;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// Attached progress on a button: a value between Minimum and Maximum, or indeterminate, and
    /// whether the indicator shows. The run button reports the simulated year through it.
    /// </summary>
    public static class ButtonProgressAssist
    {
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.RegisterAttached(
            "Minimum", typeof(double), typeof(ButtonProgressAssist), new FrameworkPropertyMetadata(0.0));

        public static double GetMinimum(DependencyObject element) => (double)element.GetValue(MinimumProperty);

        public static void SetMinimum(DependencyObject element, double value) => element.SetValue(MinimumProperty, value);

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.RegisterAttached(
            "Maximum", typeof(double), typeof(ButtonProgressAssist), new FrameworkPropertyMetadata(100.0));

        public static double GetMaximum(DependencyObject element) => (double)element.GetValue(MaximumProperty);

        public static void SetMaximum(DependencyObject element, double value) => element.SetValue(MaximumProperty, value);

        public static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached(
            "Value", typeof(double), typeof(ButtonProgressAssist), new FrameworkPropertyMetadata(0.0));

        public static double GetValue(DependencyObject element) => (double)element.GetValue(ValueProperty);

        public static void SetValue(DependencyObject element, double value) => element.SetValue(ValueProperty, value);

        public static readonly DependencyProperty IsIndeterminateProperty = DependencyProperty.RegisterAttached(
            "IsIndeterminate", typeof(bool), typeof(ButtonProgressAssist), new FrameworkPropertyMetadata(false));

        public static bool GetIsIndeterminate(DependencyObject element) => (bool)element.GetValue(IsIndeterminateProperty);

        public static void SetIsIndeterminate(DependencyObject element, bool value) => element.SetValue(IsIndeterminateProperty, value);

        public static readonly DependencyProperty IsIndicatorVisibleProperty = DependencyProperty.RegisterAttached(
            "IsIndicatorVisible", typeof(bool), typeof(ButtonProgressAssist), new FrameworkPropertyMetadata(false));

        public static bool GetIsIndicatorVisible(DependencyObject element) => (bool)element.GetValue(IsIndicatorVisibleProperty);

        public static void SetIsIndicatorVisible(DependencyObject element, bool value) => element.SetValue(IsIndicatorVisibleProperty, value);
    }
}
