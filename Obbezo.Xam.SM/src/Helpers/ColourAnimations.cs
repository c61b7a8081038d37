using System;
using System.Threading.Tasks;
using Xamarin.Forms;

/// <summary>
/// Colour flashes for drawing attention to a view, e.g. a field that has just been saved.
/// </summary>
public static class ColourAnimations
{
    /// <summary>
    /// Fades from FromColour to ToColour over LengthIn ms, then back over LengthOut ms, after a
    /// Delay in ms.
    /// </summary>
    public class ColourAnimationData
    {
        public Color FromColour { get; set; }
        public Color ToColour { get; set; }
        public int Delay { get; set; }
        public uint LengthIn { get; set; }
        public uint LengthOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
    }

    /// <summary>
    /// Flashes the colour that setColour applies to the view; completes when the colour is back at
    /// FromColour. May be called from any thread: the animation runs on the main thread.
    /// </summary>
    public static async Task ColourFlashFade(VisualElement view, Action<Color> setColour, ColourAnimationData data)
    {
        if (data.Delay > 0)
            await Task.Delay(data.Delay);

        await Fade(view, setColour, data.FromColour, data.ToColour, data.LengthIn, data.EasingIn);
        await Fade(view, setColour, data.ToColour, data.FromColour, data.LengthOut, data.EasingOut);
    }

    private static Task Fade(VisualElement view, Action<Color> setColour, Color from, Color to, uint length, Easing easing)
    {
        var tcs = new TaskCompletionSource<bool>();
        Device.BeginInvokeOnMainThread(() =>
        {
            var animation = new Animation(t => setColour(Blend(from, to, t)), 0, 1, easing ?? Easing.Linear);
            animation.Commit(view, "ColourFlashFade", 16, Math.Max(length, 1u), finished: (value, cancelled) =>
            {
                setColour(to);
                tcs.TrySetResult(!cancelled);
            });
        });
        return tcs.Task;
    }

    private static Color Blend(Color from, Color to, double t)
    {
        return new Color(
            from.R + (to.R - from.R) * t,
            from.G + (to.G - from.G) * t,
            from.B + (to.B - from.B) * t,
            from.A + (to.A - from.A) * t);
    }
}
