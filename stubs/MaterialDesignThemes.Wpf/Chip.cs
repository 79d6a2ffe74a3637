// Stand-in for the MaterialDesignThemes.Wpf library, which NuGet does not serve here: only what this program uses.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// A clickable button with an icon in front of its content and, when IsDeletable, a delete
    /// mark behind it that raises DeleteClick instead of Click.
    /// </summary>
    public class Chip : Button
    {
        /// <summary>
        /// The template is built here and set as a local value, which outranks any Template setter
        /// in a Style, so a style cannot replace it; the library's Chip takes its template from its
        /// default style instead.
        /// </summary>
        public Chip()
        {
            var icon = new FrameworkElementFactory(typeof(ContentPresenter));
            icon.SetValue(DockPanel.DockProperty, Dock.Left);
            icon.SetBinding(ContentPresenter.ContentProperty, new Binding(nameof(Icon)) { RelativeSource = RelativeSource.TemplatedParent });
            var delete = new FrameworkElementFactory(typeof(Button));
            delete.SetValue(DockPanel.DockProperty, Dock.Right);
            delete.SetValue(ContentProperty, "x");
            delete.SetBinding(VisibilityProperty, new Binding(nameof(IsDeletable)) { RelativeSource = RelativeSource.TemplatedParent, Converter = new BooleanToVisibilityConverter() });
            delete.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((sender, e) =>
            {
                e.Handled = true;
                RaiseEvent(new RoutedEventArgs(DeleteClickEvent, this));
            }));
            var panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.AppendChild(icon);
            panel.AppendChild(delete);
            panel.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            Template = new ControlTemplate(typeof(Chip)) { VisualTree = panel };
        }

        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            nameof(Icon), typeof(object), typeof(Chip), new PropertyMetadata(null));

        public object Icon
        {
            get => GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public static readonly DependencyProperty IsDeletableProperty = DependencyProperty.Register(
            nameof(IsDeletable), typeof(bool), typeof(Chip), new PropertyMetadata(false));

        public bool IsDeletable
        {
            get => (bool)GetValue(IsDeletableProperty);
            set => SetValue(IsDeletableProperty, value);
        }

        public static readonly RoutedEvent DeleteClickEvent = EventManager.RegisterRoutedEvent(
            nameof(DeleteClick), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Chip));

        public event RoutedEventHandler DeleteClick
        {
            add => AddHandler(DeleteClickEvent, value);
            remove => RemoveHandler(DeleteClickEvent, value);
        }
    }
}
