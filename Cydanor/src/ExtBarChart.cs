using System.Collections.Generic;
using Cydanor.Business;
using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// Bar chart of an exam's marks: one bar per SubjectResult in ItemsSource, labelled with
    /// Subject and as tall as Marks (0–100). The view only carries the data; the platform renderer
    /// (Droid/BarChartRenderer.cs) draws the bars and redraws them when ItemsSource changes.
    /// </summary>
    public class ExtBarChart : View
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable<SubjectResult>), typeof(ExtBarChart), null);

        public IEnumerable<SubjectResult> ItemsSource
        {
            get { return (IEnumerable<SubjectResult>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
    }
}
