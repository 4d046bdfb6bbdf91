/*
 * Draws the crosshair described by a CrosshairSettings object across the control's whole area by
 * handing it to CrosshairRenderer.Draw. Assigning Settings moves the change subscription from the
 * old object to the new one, and each VisualChanged event then asks for a redraw. A burst of
 * changes is folded into a single InvalidateVisual posted at Render priority.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using CrosshairNova.Models;

namespace CrosshairNova.Controls;

public sealed class CrosshairView : FrameworkElement
{
    /// <summary>
    /// True while a redraw is posted but has not yet run, so further changes before then post
    /// nothing more.
    /// </summary>
    private bool _redrawQueued;

    public static readonly DependencyProperty SettingsProperty =
        DependencyProperty.Register(
            nameof(Settings),
            typeof(CrosshairSettings),
            typeof(CrosshairView),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnSettingsChanged));

    public CrosshairSettings? Settings
    {
        get => (CrosshairSettings?)GetValue(SettingsProperty);
        set => SetValue(SettingsProperty, value);
    }

    private static void OnSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var view = (CrosshairView)d;
        // Unhooking the replaced object stops its later changes from redrawing this view and stops
        // it from holding a reference to the view.
        if (e.OldValue is CrosshairSettings oldSettings)
            oldSettings.VisualChanged -= view.SettingsChanged;

        if (e.NewValue is CrosshairSettings newSettings)
            newSettings.VisualChanged += view.SettingsChanged;

        view.QueueRedraw();
    }

    private void SettingsChanged(object? sender, System.EventArgs e)
    {
        QueueRedraw();
    }

    private void QueueRedraw()
    {
        // Nothing is posted once dispatcher shutdown has begun.
        if (_redrawQueued || Dispatcher.HasShutdownStarted || Dispatcher.HasShutdownFinished)
            return;

        _redrawQueued = true;
        Dispatcher.BeginInvoke(DispatcherPriority.Render, new System.Action(() =>
        {
            // Cleared before invalidating so that a change raised during the coming render can
            // queue again.
            _redrawQueued = false;
            // Only a loaded view is invalidated, but the flag is still reset so that later changes
            // can queue.
            if (IsLoaded)
                InvalidateVisual();
        }));
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);
        // With no settings the element stays blank.
        if (Settings is null)
            return;

        CrosshairRenderer.Draw(drawingContext, Settings, new Rect(0, 0, ActualWidth, ActualHeight));
    }
}
