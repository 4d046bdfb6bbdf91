using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CrosshairNova.Controls;
using CrosshairNova.Models;
using CrosshairNova.Services;

namespace CrosshairNova;

// A transparent overlay with the live crosshair, and a shape chooser whose closing ends the app.
public static class App
{
    [STAThread]
    public static void Main()
    {
        // Closing the chooser ends the app even while the overlay is still open, because Run makes
        // the chooser the main window.
        var app = new Application { ShutdownMode = ShutdownMode.OnMainWindowClose };
        var settings = new CrosshairSettings();

        // The previews wrap only while horizontal scrolling is off.
        var shapes = new ListBox { ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel))) };
        ScrollViewer.SetHorizontalScrollBarVisibility(shapes, ScrollBarVisibility.Disabled);
        foreach (var shape in Enum.GetValues<CrosshairShape>())
            shapes.Items.Add(new ShapePreview { Shape = shape, Width = 32, Height = 32, ToolTip = shape });
        shapes.SelectionChanged += (_, _) =>
        {
            // A cleared selection gives null and leaves Shape unchanged.
            if (shapes.SelectedItem is ShapePreview preview)
                settings.Shape = preview.Shape;
        };

        var chooser = new Window { Title = $"{AppInfo.ProductName} {AppInfo.Version}", Content = shapes };
        new Window
        {
            // WPF throws unless AllowsTransparency is paired with WindowStyle None.
            WindowStyle = WindowStyle.None,
            AllowsTransparency = true,
            Background = Brushes.Transparent,
            Topmost = true,
            ShowInTaskbar = false,
            WindowState = WindowState.Maximized,
            Content = new CrosshairView { Settings = settings }
        }.Show();
        app.Run(chooser);
    }
}
