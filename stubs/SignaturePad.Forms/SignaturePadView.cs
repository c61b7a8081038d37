// Stand-in for the Xamarin.Controls.SignaturePad.Forms package (not served here): a pad the user
// signs on, holding the signature as strokes of points. There is no touch screen here, so the
// platform supplies the input: AddStroke(points) adds a stroke and raises StrokeCompleted, Clear()
// removes all strokes and raises Cleared. Neither does anything while IsEnabled is false. Setting
// Strokes from code raises no event. Its content is a surface, so its first layout raises
// LayoutChanged as a phone's does.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    public class SignaturePadView : ContentView
    {
        public static readonly BindableProperty StrokeColorProperty =
            BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(SignaturePadView), Color.Black);

        public static readonly BindableProperty StrokeWidthProperty =
            BindableProperty.Create(nameof(StrokeWidth), typeof(float), typeof(SignaturePadView), 2f);

        public static readonly BindableProperty StrokesProperty =
            BindableProperty.Create(nameof(Strokes), typeof(IEnumerable<IEnumerable<Point>>), typeof(SignaturePadView), new IEnumerable<Point>[0]);

        public Color StrokeColor
        {
            get => (Color)GetValue(StrokeColorProperty);
            set => SetValue(StrokeColorProperty, value);
        }

        public float StrokeWidth
        {
            get => (float)GetValue(StrokeWidthProperty);
            set => SetValue(StrokeWidthProperty, value);
        }

        /// <summary>The signature, one list of points per stroke.</summary>
        public IEnumerable<IEnumerable<Point>> Strokes
        {
            get => (IEnumerable<IEnumerable<Point>>)GetValue(StrokesProperty);
            set => SetValue(StrokesProperty, value);
        }

        /// <summary>The pad's drawing surface is its content, so laying the pad out raises LayoutChanged.</summary>
        public SignaturePadView()
        {
            Content = new BoxView();
        }

        public event EventHandler StrokeCompleted;
        public event EventHandler Cleared;

        /// <summary>Platform input: the user drew one stroke through these points.</summary>
        public void AddStroke(IEnumerable<Point> points)
        {
            if (!IsEnabled)
                return;
            Strokes = Strokes.Concat(new[] { points.ToList() }).ToList();
            StrokeCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Platform input: the user cleared the pad.</summary>
        public void Clear()
        {
            if (!IsEnabled)
                return;
            Strokes = new IEnumerable<Point>[0];
            Cleared?.Invoke(this, EventArgs.Empty);
        }
    }
}
