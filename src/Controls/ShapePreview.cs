/*
 * Shows a small sample of one crosshair shape in a chosen colour, size and gap. Each render builds
 * a fresh CrosshairSettings from the four dependency properties plus fixed values for thickness,
 * dot size and opacity, with outline and centre dot turned off. It then passes that object to the
 * same CrosshairRenderer.Draw used for the live crosshair. Every property is registered with
 * AffectsRender, so changing any of them re-renders the sample without any event wiring.
 */
using System.Windows;
using System.Windows.Media;
using CrosshairNova.Models;

namespace CrosshairNova.Controls;

public sealed class ShapePreview : FrameworkElement
{
    public static readonly DependencyProperty ShapeProperty =
        DependencyProperty.Register(
            nameof(Shape),
            typeof(CrosshairShape),
            typeof(ShapePreview),
            new FrameworkPropertyMetadata(CrosshairShape.Classic, FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty StrokeProperty =
        DependencyProperty.Register(
            nameof(Stroke),
            typeof(Color),
            typeof(ShapePreview),
            new FrameworkPropertyMetadata(Color.FromRgb(255, 32, 32), FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty PreviewSizeProperty =
        DependencyProperty.Register(
            nameof(PreviewSize),
            typeof(double),
            typeof(ShapePreview),
            new FrameworkPropertyMetadata(9.0, FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty PreviewGapProperty =
        DependencyProperty.Register(
            nameof(PreviewGap),
            typeof(double),
            typeof(ShapePreview),
            new FrameworkPropertyMetadata(1.5, FrameworkPropertyMetadataOptions.AffectsRender));

    public CrosshairShape Shape
    {
        get => (CrosshairShape)GetValue(ShapeProperty);
        set => SetValue(ShapeProperty, value);
    }

    public Color Stroke
    {
        get => (Color)GetValue(StrokeProperty);
        set => SetValue(StrokeProperty, value);
    }

    public double PreviewSize
    {
        get => (double)GetValue(PreviewSizeProperty);
        set => SetValue(PreviewSizeProperty, value);
    }

    public double PreviewGap
    {
        get => (double)GetValue(PreviewGapProperty);
        set => SetValue(PreviewGapProperty, value);
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);
        // The object is new on each render and nothing subscribes to its VisualChanged event, so
        // the setters run here raise nothing.
        var previewSettings = new CrosshairSettings
        {
            Shape = Shape,
            PrimaryColor = Stroke,
            Size = PreviewSize,
            Gap = PreviewGap,
            Thickness = 1.25,
            DotSize = 2.4,
            ShowOutline = false,
            ShowCenterDot = false,
            Enabled = true,
            Opacity = 1.0
        };
        CrosshairRenderer.Draw(drawingContext, previewSettings, new Rect(0, 0, ActualWidth, ActualHeight));
    }
}
