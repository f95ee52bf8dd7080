// Stand-in for Xamarin.CommunityToolkit's RangeSlider (the package is not served): a Forms view
// with two thumbs, holding a lower and an upper value within a range.
using System;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class RangeSlider : View
    {
        public static readonly BindableProperty MinimumValueProperty = BindableProperty.Create(nameof(MinimumValue), typeof(double), typeof(RangeSlider), 0d);
        public static readonly BindableProperty MaximumValueProperty = BindableProperty.Create(nameof(MaximumValue), typeof(double), typeof(RangeSlider), 1d);
        public static readonly BindableProperty StepValueProperty = BindableProperty.Create(nameof(StepValue), typeof(double), typeof(RangeSlider), 0d);
        public static readonly BindableProperty LowerValueProperty = BindableProperty.Create(nameof(LowerValue), typeof(double), typeof(RangeSlider), 0d, coerceValue: (b, v) => ((RangeSlider)b).Coerce((double)v));
        public static readonly BindableProperty UpperValueProperty = BindableProperty.Create(nameof(UpperValue), typeof(double), typeof(RangeSlider), 1d, coerceValue: (b, v) => ((RangeSlider)b).Coerce((double)v));

        public double MinimumValue { get => (double)GetValue(MinimumValueProperty); set => SetValue(MinimumValueProperty, value); }
        public double MaximumValue { get => (double)GetValue(MaximumValueProperty); set => SetValue(MaximumValueProperty, value); }
        public double StepValue { get => (double)GetValue(StepValueProperty); set => SetValue(StepValueProperty, value); }
        public double LowerValue { get => (double)GetValue(LowerValueProperty); set => SetValue(LowerValueProperty, value); }
        public double UpperValue { get => (double)GetValue(UpperValueProperty); set => SetValue(UpperValueProperty, value); }

        double Coerce(double dblValue)
        {
            // This stub never keeps LowerValue at or below UpperValue, which the toolkit's slider
            // does.
            dblValue = Math.Max(MinimumValue, Math.Min(MaximumValue, dblValue));
            return StepValue > 0 ? Math.Round(dblValue / StepValue) * StepValue : dblValue;
        }
    }
}
