using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CrosshairNova.Controls;
using CrosshairNova.Models;
using CrosshairNova.Services;

namespace CrosshairNova;

/// <summary>
/// Starts the app: a transparent overlay that draws the live crosshair at the centre of the
/// screen, and a window for choosing its shape. Closing that window ends the app.
/// </summary>
public static class App
{
    [STAThread]
    public static void Main()
    {
        var app = new Application { ShutdownMode = ShutdownMode.OnMainWindowClose };
        var settings = new CrosshairSettings();

        // A WrapPanel lays the previews out in rows, which wrap only while horizontal scrolling is
        // off.
        var shapes = new ListBox { ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel))) };
        ScrollViewer.SetHorizontalScrollBarVisibility(shapes, ScrollBarVisibility.Disabled);
        foreach (CrosshairShape shape in Enum.GetValues<CrosshairShape>())
            shapes.Items.Add(new ShapePreview { Shape = shape, Width = 32, Height = 32, ToolTip = shape.ToString() });
        shapes.SelectionChanged += (_, _) =>
        {
            if (shapes.SelectedItem is ShapePreview preview)
                settings.Shape = preview.Shape;
        };

        var chooser = new Window
        {
            Title = $"{AppInfo.ProductName} {AppInfo.Version}",
            Width = 480,
            Height = 360,
            Content = shapes
        };
        var overlay = new Window
        {
            WindowStyle = WindowStyle.None,
            AllowsTransparency = true,
            Background = Brushes.Transparent,
            Topmost = true,
            ShowInTaskbar = false,
            WindowState = WindowState.Maximized,
            Content = new CrosshairView { Settings = settings }
        };

        app.MainWindow = chooser;
        overlay.Show();
        app.Run(chooser);
    }
}
