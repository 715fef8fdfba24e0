/*
 * Renders an ExtBarChart element as a native Android bar chart. When the element changes, it
 * reuses the existing chart or creates one, fills it from the element's items, styles it and
 * attaches it. Later ItemsSource changes rebuild the bars. Each item is read as a SubjectResult:
 * its Marks text becomes the bar value and its Subject becomes the legend.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BarChart;
using Cydanor.Business;
using Cydanor.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ExtBarChart), typeof(BarChartRenderer))]
namespace Cydanor.Droid
{
    public class BarChartRenderer : ViewRenderer<ExtBarChart, BarChartView>
    {
        public BarChartRenderer()
        {
        }

        public BarChartView chart { get; set; }
        protected override void OnElementChanged(ElementChangedEventArgs<ExtBarChart> e)
        {
            base.OnElementChanged(e);               
            // On first attach the chart is built with 20-pixel margins and a fixed value range of
            // 0 to 100.
            if (Control == null)
            {
                chart = new BarChartView(Xamarin.Forms.Forms.Context);
                LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                layoutParams.SetMargins(20, 20, 20, 20);
                chart.LayoutParameters = layoutParams;

                chart.MinimumValue = 0f;
                chart.MaximumValue = 100f;


            }

            else
                chart = Control;

            BindData();


            // Modifies BarChart characteristics.
            chart.LegendColor = Xamarin.Forms.Color.Gray.ToAndroid();
            chart.BarColor = Xamarin.Forms.Color.FromHex("#E22953").ToAndroid();
            chart.BarOffset = 70;

            chart.AutoLevelsEnabled = true;            

            SetNativeControl(chart);

        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property changes that arrive before OnElementChanged has built the chart are
            // ignored, including the base handling.
            if (chart == null) return;
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == ExtBarChart.ItemsSourceProperty.PropertyName)
                BindData();

        }


        void HandleBarClick(object sender, BarClickEventArgs e)
        {
            Console.WriteLine("Bar {0} with value {1}", e.Bar.Legend, e.Bar.ValueCaption);
        }


        private void BindData()
        {
            if (Element.ItemsSource != null)
            {
                var models = new List<BarModel>();
                var mycheck = Element.ItemsSource.ToList();
                foreach (var myobject in mycheck)
                {
                    var currentobject = myobject as SubjectResult;
                    // Empty or null marks give a zero bar. Otherwise Marks is parsed with the
                    // invariant culture, so "72.5" yields 72.5 whatever the device locale.
                    if (string.IsNullOrEmpty(currentobject.Marks))
                    {
                        models.Add(new BarModel() { Value = 0, Legend = currentobject.Subject });
                    }
                    else
                        models.Add(new BarModel() { Value = float.Parse(currentobject.Marks, System.Globalization.CultureInfo.InvariantCulture), Legend = currentobject.Subject });

                }
                  
                // The whole bar list is replaced each time; a null ItemsSource leaves the previous
                // bars in place.
                chart.ItemsSource = models;
                
            }
               
            
        }
    } 
}
