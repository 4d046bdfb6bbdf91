/*
 * Holds the crosshair's appearance values, with defaults such as size 10, gap 4, thickness 2 and a
 * red primary colour. Every setter goes through Set, which stores the value and raises
 * VisualChanged only when the value differs, so listeners redraw once per real change.
 */
using System.Windows.Media;

namespace CrosshairNova.Models;

/// <summary>
/// The look of the crosshair; VisualChanged is raised when a value really changes.
/// </summary>
public sealed class CrosshairSettings
{
    public event EventHandler? VisualChanged;

    public bool Enabled { get; set => Set(ref field, value); } = true;
    public CrosshairShape Shape { get; set => Set(ref field, value); }
    public Color PrimaryColor { get; set => Set(ref field, value); } = Color.FromRgb(255, 32, 32);
    public Color OutlineColor { get; set => Set(ref field, value); } = Colors.Black;
    public bool ShowOutline { get; set => Set(ref field, value); } = true;
    public bool ShowCenterDot { get; set => Set(ref field, value); }
    public double Size { get; set => Set(ref field, value); } = 10;
    public double Gap { get; set => Set(ref field, value); } = 4;
    public double Thickness { get; set => Set(ref field, value); } = 2;
    public double OutlineThickness { get; set => Set(ref field, value); } = 1;
    public double DotSize { get; set => Set(ref field, value); } = 4;
    public double Opacity { get; set => Set(ref field, value); } = 1;
    public double Rotation { get; set => Set(ref field, value); }

    private void Set<T>(ref T field, T value)
    {
        // Uses the type's default equality. For example, assigning 4 to a Gap of 4 raises nothing,
        // while assigning 5 stores 5 and fires the event once.
        if (EqualityComparer<T>.Default.Equals(field, value))
            return;

        field = value;
        // The event is raised after the field is stored, so handlers already read the new value.
        VisualChanged?.Invoke(this, EventArgs.Empty);
    }
}
