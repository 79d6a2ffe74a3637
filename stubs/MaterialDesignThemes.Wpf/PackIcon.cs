// Stand-in for the MaterialDesignThemes.Wpf library, which NuGet does not serve here: only what this program uses.
using System.Windows;
using System.Windows.Controls;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// The icons the program names in XAML (Kind="...") and in code (PackIconKind.X).
    /// </summary>
    public enum PackIconKind
    {
        Alert,
        Alphabetical,
        ArrowCollapseDown,
        ArrowExpandDown,
        ArrowLeft,
        Broom,
        ChartLine,
        Check,
        Close,
        ContentCopy,
        ContentSave,
        ContentSaveAll,
        Database,
        Delete,
        DeleteAlert,
        Error,
        Export,
        Eye,
        FileDocumentEdit,
        FileExcel,
        FolderOpen,
        FolderPlus,
        HelpCircle,
        Info,
        Information,
        Numeric,
        Pencil,
        Play,
        PlayCircleOutline,
        Plus,
        Refresh,
        Restore,
        StopCircleOutline,
        Success,
        TableColumnPlusAfter,
        TableColumnRemove,
        TableEye,
        TableRowPlusAfter,
    }

    /// <summary>
    /// An icon control that carries which icon it shows in Kind. The stand-in draws nothing; the
    /// program reads Kind back to tell a running model from a stopped one.
    /// </summary>
    public class PackIcon : Control
    {
        public static readonly DependencyProperty KindProperty = DependencyProperty.Register(
            nameof(Kind), typeof(PackIconKind), typeof(PackIcon), new PropertyMetadata(default(PackIconKind)));

        public PackIconKind Kind
        {
            get => (PackIconKind)GetValue(KindProperty);
            set => SetValue(KindProperty, value);
        }
    }
}
