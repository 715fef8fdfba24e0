/*
 * Builds the visual content for one timetable list row and hands it back as a cell.
 * StudentRowTemplate.LoadDataTemplate builds a fresh ViewCell on each call. The cell holds a
 * vertical stack: a one-row grid with four data labels between grey separator bars, then a thicker
 * grey rule under it. Two grid measurements come from named static resources, resolved through the
 * ancestor chain held in parentValues. StaffRowTemplate builds nothing itself: it asks the page
 * instance in its root field for a template and returns that template's content, so root must be
 * set before it is called.
 */
namespace Cydanor {
    using System;
    using System.Reflection;
    
    
    public partial class TimeTableForTeacher : global::Xamarin.Forms.ContentPage {
        
        private sealed partial class StudentRowTemplate {
            
            internal TimeTableForTeacher root;
            
            /// <summary>
            /// Ancestor objects of the row in the visual tree, innermost first. It must be non-null
            /// before LoadDataTemplate runs, because its Length is read. It is never written here:
            /// each resource lookup copies it into a new, longer array.
            /// </summary>
            internal object[] parentValues;
            
            /// <summary>
            /// Creates every control up front, then sets properties and links children to parents.
            /// The result is returned as object so callers can treat it like any template loader.
            /// Nothing is cached, so each call yields an independent cell with its own controls and
            /// bindings.
            /// </summary>
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.Xaml.StaticResourceExtension __resource454 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
                global::Xamarin.Forms.Xaml.StaticResourceExtension __resource455 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
                global::Xamarin.Forms.RowDefinition __rowdef11 = new global::Xamarin.Forms.RowDefinition();
                global::Xamarin.Forms.ColumnDefinition __coldef79 = new global::Xamarin.Forms.ColumnDefinition();
                global::Xamarin.Forms.ColumnDefinition __coldef80 = new global::Xamarin.Forms.ColumnDefinition();
                global::Xamarin.Forms.ColumnDefinition __coldef81 = new global::Xamarin.Forms.ColumnDefinition();
                global::Xamarin.Forms.ColumnDefinition __coldef82 = new global::Xamarin.Forms.ColumnDefinition();
                global::Xamarin.Forms.ColumnDefinition __coldef83 = new global::Xamarin.Forms.ColumnDefinition();
                global::Xamarin.Forms.ColumnDefinition __coldef84 = new global::Xamarin.Forms.ColumnDefinition();
                global::Xamarin.Forms.ColumnDefinition __coldef85 = new global::Xamarin.Forms.ColumnDefinition();
                global::Xamarin.Forms.ColumnDefinition __coldef86 = new global::Xamarin.Forms.ColumnDefinition();
                global::Xamarin.Forms.ColumnDefinition __coldef87 = new global::Xamarin.Forms.ColumnDefinition();
                global::Xamarin.Forms.BoxView __box57 = new global::Xamarin.Forms.BoxView();
                global::Xamarin.Forms.Xaml.BindingExtension __bind456 = new global::Xamarin.Forms.Xaml.BindingExtension();
                global::Xamarin.Forms.Label __lbl35 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.BoxView __box58 = new global::Xamarin.Forms.BoxView();
                global::Xamarin.Forms.Xaml.BindingExtension __bind457 = new global::Xamarin.Forms.Xaml.BindingExtension();
                global::Xamarin.Forms.Label __lbl36 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.BoxView __box59 = new global::Xamarin.Forms.BoxView();
                global::Xamarin.Forms.Xaml.BindingExtension __bind458 = new global::Xamarin.Forms.Xaml.BindingExtension();
                global::Xamarin.Forms.Label __lbl37 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.BoxView __box60 = new global::Xamarin.Forms.BoxView();
                global::Xamarin.Forms.Xaml.BindingExtension __bind459 = new global::Xamarin.Forms.Xaml.BindingExtension();
                global::Xamarin.Forms.Label __lbl38 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.BoxView __box61 = new global::Xamarin.Forms.BoxView();
                global::Xamarin.Forms.Grid __grid12 = new global::Xamarin.Forms.Grid();
                global::Xamarin.Forms.BoxView __box62 = new global::Xamarin.Forms.BoxView();
                global::Xamarin.Forms.StackLayout __stack = new global::Xamarin.Forms.StackLayout();
                global::Xamarin.Forms.ViewCell __DataTemplate = new global::Xamarin.Forms.ViewCell();
                global::Xamarin.Forms.Internals.NameScope nameScope = new global::Xamarin.Forms.Internals.NameScope();
                // A fresh name scope per cell keeps element names from colliding between rows. The
                // same scope is passed to both value target providers below so resource lookups
                // resolve references within this cell.
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(__DataTemplate, nameScope);
                // Zero spacing lets the separator rule added last sit directly under the grid with
                // no gap.
                __stack.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
                __stack.Spacing = 0.000000;
                __grid12.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                // The grid's Style comes from this resource key, so the style is looked up at load
                // time rather than set inline.
                __resource454.Key = "TimeTableButtonViewDetailHeight";
                global::Xamarin.Forms.Xaml.StaticResourceExtension __sre454 = __resource454;
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider isp__sre454 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider isp__sre454_stp = isp__sre454;
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider isp__sre454_stp_cntxt = isp__sre454;
                global::System.Type isp__sre454_stp_cntxt_ty = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                // The lookup chain is the grid, the stack and the cell, followed by the inherited
                // ancestors. With three parentValues, the array has six slots: [grid, stack, cell,
                // p0, p1, p2]. The Array.Copy offset of 3 must match the number of slots filled by
                // hand.
                object[] isp__sre454_values = new object[this.parentValues.Length + 3];
                global::System.Array.Copy(this.parentValues, 0, isp__sre454_values, 3, this.parentValues.Length);
                isp__sre454_values[0] = __grid12;
                isp__sre454_values[1] = __stack;
                isp__sre454_values[2] = __DataTemplate;
                // StyleProperty tells the resource lookup which property is being assigned. The
                // chain array gives it the parents whose resources it may search.
                global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider isp__sre454_stp_cntxt_svtp = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(isp__sre454_values, global::Xamarin.Forms.VisualElement.StyleProperty, nameScope);
                global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider isp__sre454_stp_cntxt_rp = isp__sre454_stp_cntxt_svtp;
                // One provider object serves both as the value target and as the reference
                // provider, so both services see the same chain and name scope.
                isp__sre454_stp_cntxt.Add(isp__sre454_stp_cntxt_ty, isp__sre454_stp_cntxt_svtp);
                isp__sre454.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), isp__sre454_stp_cntxt_rp);
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider isp__sre454_stp_cntxt_asip = isp__sre454;
                global::System.Type isp__sre454_stp_cntxt_asip_ty = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
                // These prefix mappings let a resource value that names a type resolve it against
                // the same namespaces the page markup declares. Types without an assembly part are
                // searched in the assembly that contains StudentRowTemplate.
                global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver isp__sre454_stp_cntxt_asip_xnsm = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                isp__sre454_stp_cntxt_asip_xnsm.Add("", "http://xamarin.com/schemas/2014/forms");
                isp__sre454_stp_cntxt_asip_xnsm.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                isp__sre454_stp_cntxt_asip_xnsm.Add("Controls", "clr-namespace:Cydanor");
                isp__sre454_stp_cntxt_asip_xnsm.Add("ff", "clr-namespace:FFImageLoading.Forms;assembly=FFImageLoading.Forms");
                isp__sre454_stp_cntxt_asip_xnsm.Add("ios", "clr-namespace:Xamarin.Forms.PlatformConfiguration.iOSSpecific;assembly=Xamarin.Forms.Core");
                isp__sre454_stp_cntxt_asip.Add(isp__sre454_stp_cntxt_asip_ty, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(isp__sre454_stp_cntxt_asip_xnsm, typeof(global::Cydanor.TimeTableForTeacher.StudentRowTemplate).GetTypeInfo().Assembly));
                // Carries the position of this attribute in the page markup. Any lookup error then
                // points back to the markup rather than to this method.
                isp__sre454_stp.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(277, 72)));
                // StaticResourceExtension searches the supplied chain and then application
                // resources for the key. It throws if the key is found nowhere.
                object __styl456 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__sre454).ProvideValue(isp__sre454);
                // This is a reference cast, so a resource of any type other than Style throws
                // InvalidCastException here.
                __grid12.Style = ((global::Xamarin.Forms.Style)(__styl456));
                // This only records, for diagnostics tooling, which markup location produced the
                // object. Removing it would not change layout.
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__styl456, new global::System.Uri("Pages\\TimeTableForTeacher.xaml", global::System.UriKind.RelativeOrAbsolute), 277, 72);
                // The row height comes from a second resource, looked up the same way but with the
                // row definition as the innermost target.
                __resource455.Key = "HeightTimetableList";
                global::Xamarin.Forms.Xaml.StaticResourceExtension __sre455 = __resource455;
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider isp__sre455 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider isp__sre455_stp = isp__sre455;
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider isp__sre455_stp_cntxt = isp__sre455;
                global::System.Type isp__sre455_stp_cntxt_ty = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                // Here four elements go before the ancestors: [rowdef, grid, stack, cell, ...].
                // This is why both the length increase and the copy offset are 4, not 3.
                object[] isp__sre455_values = new object[this.parentValues.Length + 4];
                global::System.Array.Copy(this.parentValues, 0, isp__sre455_values, 4, this.parentValues.Length);
                isp__sre455_values[0] = __rowdef11;
                isp__sre455_values[1] = __grid12;
                isp__sre455_values[2] = __stack;
                isp__sre455_values[3] = __DataTemplate;
                global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider isp__sre455_stp_cntxt_svtp = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(isp__sre455_values, global::Xamarin.Forms.RowDefinition.HeightProperty, nameScope);
                global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider isp__sre455_stp_cntxt_rp = isp__sre455_stp_cntxt_svtp;
                isp__sre455_stp_cntxt.Add(isp__sre455_stp_cntxt_ty, isp__sre455_stp_cntxt_svtp);
                isp__sre455.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), isp__sre455_stp_cntxt_rp);
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider isp__sre455_stp_cntxt_asip = isp__sre455;
                global::System.Type isp__sre455_stp_cntxt_asip_ty = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
                global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver isp__sre455_stp_cntxt_asip_xnsm = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                isp__sre455_stp_cntxt_asip_xnsm.Add("", "http://xamarin.com/schemas/2014/forms");
                isp__sre455_stp_cntxt_asip_xnsm.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                isp__sre455_stp_cntxt_asip_xnsm.Add("Controls", "clr-namespace:Cydanor");
                isp__sre455_stp_cntxt_asip_xnsm.Add("ff", "clr-namespace:FFImageLoading.Forms;assembly=FFImageLoading.Forms");
                isp__sre455_stp_cntxt_asip_xnsm.Add("ios", "clr-namespace:Xamarin.Forms.PlatformConfiguration.iOSSpecific;assembly=Xamarin.Forms.Core");
                isp__sre455_stp_cntxt_asip.Add(isp__sre455_stp_cntxt_asip_ty, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(isp__sre455_stp_cntxt_asip_xnsm, typeof(global::Cydanor.TimeTableForTeacher.StudentRowTemplate).GetTypeInfo().Assembly));
                isp__sre455_stp.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(279, 65)));
                object __styl457 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__sre455).ProvideValue(isp__sre455);
                // GridLength is a struct, so this is an unboxing cast. A resource of another type,
                // or a null value, throws instead of assigning.
                __rowdef11.Height = ((global::Xamarin.Forms.GridLength)(__styl457));
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__styl457, new global::System.Uri("Pages\\TimeTableForTeacher.xaml", global::System.UriKind.RelativeOrAbsolute), 279, 65);
                // The row is added only after its height has been resolved. The grid therefore has
                // exactly one row, and every child below uses row 0.
                __grid12.RowDefinitions.Add(__rowdef11);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__rowdef11, new global::System.Uri("Pages\\TimeTableForTeacher.xaml", global::System.UriKind.RelativeOrAbsolute), 279, 50);
                // Nine columns alternate between 2-unit separator columns and content columns of
                // 50, 120, 100 and star width. For example, in a grid 400 units wide, the fixed
                // columns take 5×2 + 50 + 120 + 100 = 280, so the star column gets 120. Adding or
                // removing a column shifts every later SetColumn index.
                __coldef79.Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("2");
                __grid12.ColumnDefinitions.Add(__coldef79);
                __coldef80.Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("50");
                __grid12.ColumnDefinitions.Add(__coldef80);
                __coldef81.Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("2");
                __grid12.ColumnDefinitions.Add(__coldef81);
                __coldef82.Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("120");
                __grid12.ColumnDefinitions.Add(__coldef82);
                __coldef83.Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("2");
                __grid12.ColumnDefinitions.Add(__coldef83);
                __coldef84.Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("100");
                __grid12.ColumnDefinitions.Add(__coldef84);
                __coldef85.Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("2");
                __grid12.ColumnDefinitions.Add(__coldef85);
                __coldef86.Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*");
                __grid12.ColumnDefinitions.Add(__coldef86);
                __coldef87.Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("2");
                __grid12.ColumnDefinitions.Add(__coldef87);
                // A vertical separator bar. The 2-unit column sets its width, and FillAndExpand
                // stretches it to the row height despite the 1-unit height request. The color is
                // an opaque grey shared by every separator in the row.
                __box57.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                __box57.BackgroundColor = global::Xamarin.Forms.Color.FromRgba(146, 144, 145, 255);
                __box57.HeightRequest = 1.000000;
                global::Xamarin.Forms.Grid.SetRow(__box57, 0);
                // Column 0 is the leading separator. The bars sit in the even columns 0, 2, 4, 6
                // and 8, and labels sit in the odd columns 1, 3, 5 and 7.
                global::Xamarin.Forms.Grid.SetColumn(__box57, 0);
                __grid12.Children.Add(__box57);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__box57, new global::System.Uri("Pages\\TimeTableForTeacher.xaml", global::System.UriKind.RelativeOrAbsolute), 292, 46);
                // The path is resolved against the cell's BindingContext when the row is shown,
                // not now. ProvideValue is given null because BindingExtension needs no services.
                __bind456.Path = "PeriodName";
                global::Xamarin.Forms.BindingBase __bind456_bind = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__bind456).ProvideValue(null);
                __lbl35.SetBinding(global::Xamarin.Forms.Label.TextProperty, __bind456_bind);
                // Text is left-aligned and vertically centered. HorizontalOptions Start also
                // shrinks the label to its text width instead of filling the 50-unit column.
                __lbl35.HorizontalTextAlignment = (global::Xamarin.Forms.TextAlignment)(new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Start"));
                __lbl35.TextColor = global::Xamarin.Forms.Color.Black;
                __lbl35.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                __lbl35.VerticalTextAlignment = (global::Xamarin.Forms.TextAlignment)(new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
                global::Xamarin.Forms.Grid.SetRow(__lbl35, 0);
                global::Xamarin.Forms.Grid.SetColumn(__lbl35, 1);
                __grid12.Children.Add(__lbl35);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__lbl35, new global::System.Uri("Pages\\TimeTableForTeacher.xaml", global::System.UriKind.RelativeOrAbsolute), 293, 46);
                __box58.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                __box58.BackgroundColor = global::Xamarin.Forms.Color.FromRgba(146, 144, 145, 255);
                __box58.HeightRequest = 1.000000;
                global::Xamarin.Forms.Grid.SetRow(__box58, 0);
                global::Xamarin.Forms.Grid.SetColumn(__box58, 2);
                __grid12.Children.Add(__box58);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__box58, new global::System.Uri("Pages\\TimeTableForTeacher.xaml", global::System.UriKind.RelativeOrAbsolute), 294, 46);
                // Unlike the other three labels, this one sets no HorizontalOptions. It keeps the
                // default fill and spans its whole 120-unit column.
                __bind457.Path = "Time";
                global::Xamarin.Forms.BindingBase __bind457_bind = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__bind457).ProvideValue(null);
                __lbl36.SetBinding(global::Xamarin.Forms.Label.TextProperty, __bind457_bind);
                __lbl36.TextColor = global::Xamarin.Forms.Color.Black;
                __lbl36.HorizontalTextAlignment = (global::Xamarin.Forms.TextAlignment)(new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Start"));
                __lbl36.VerticalTextAlignment = (global::Xamarin.Forms.TextAlignment)(new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
                global::Xamarin.Forms.Grid.SetRow(__lbl36, 0);
                global::Xamarin.Forms.Grid.SetColumn(__lbl36, 3);
                __grid12.Children.Add(__lbl36);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__lbl36, new global::System.Uri("Pages\\TimeTableForTeacher.xaml", global::System.UriKind.RelativeOrAbsolute), 295, 46);
                __box59.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                __box59.BackgroundColor = global::Xamarin.Forms.Color.FromRgba(146, 144, 145, 255);
                __box59.HeightRequest = 1.000000;
                global::Xamarin.Forms.Grid.SetRow(__box59, 0);
                global::Xamarin.Forms.Grid.SetColumn(__box59, 4);
                __grid12.Children.Add(__box59);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__box59, new global::System.Uri("Pages\\TimeTableForTeacher.xaml", global::System.UriKind.RelativeOrAbsolute), 296, 46);
                // The third content label sits in the 100-unit column 5.
                __bind458.Path = "SubjectCode";
                global::Xamarin.Forms.BindingBase __bind458_bind = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__bind458).ProvideValue(null);
                __lbl37.SetBinding(global::Xamarin.Forms.Label.TextProperty, __bind458_bind);
                __lbl37.HorizontalTextAlignment = (global::Xamarin.Forms.TextAlignment)(new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Start"));
                __lbl37.TextColor = global::Xamarin.Forms.Color.Black;
                __lbl37.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                __lbl37.VerticalTextAlignment = (global::Xamarin.Forms.TextAlignment)(new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
                global::Xamarin.Forms.Grid.SetRow(__lbl37, 0);
                global::Xamarin.Forms.Grid.SetColumn(__lbl37, 5);
                __grid12.Children.Add(__lbl37);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__lbl37, new global::System.Uri("Pages\\TimeTableForTeacher.xaml", global::System.UriKind.RelativeOrAbsolute), 297, 46);
                __box60.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                __box60.BackgroundColor = global::Xamarin.Forms.Color.FromRgba(146, 144, 145, 255);
                __box60.HeightRequest = 1.000000;
                global::Xamarin.Forms.Grid.SetRow(__box60, 0);
                global::Xamarin.Forms.Grid.SetColumn(__box60, 6);
                __grid12.Children.Add(__box60);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__box60, new global::System.Uri("Pages\\TimeTableForTeacher.xaml", global::System.UriKind.RelativeOrAbsolute), 298, 46);
                // This label sits in the star column 7, so its available width changes with the
                // row's width while the other label columns stay fixed.
                __bind459.Path = "MentorName";
                global::Xamarin.Forms.BindingBase __bind459_bind = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__bind459).ProvideValue(null);
                __lbl38.SetBinding(global::Xamarin.Forms.Label.TextProperty, __bind459_bind);
                __lbl38.HorizontalTextAlignment = (global::Xamarin.Forms.TextAlignment)(new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Start"));
                __lbl38.TextColor = global::Xamarin.Forms.Color.Black;
                __lbl38.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                __lbl38.VerticalTextAlignment = (global::Xamarin.Forms.TextAlignment)(new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
                global::Xamarin.Forms.Grid.SetRow(__lbl38, 0);
                global::Xamarin.Forms.Grid.SetColumn(__lbl38, 7);
                __grid12.Children.Add(__lbl38);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__lbl38, new global::System.Uri("Pages\\TimeTableForTeacher.xaml", global::System.UriKind.RelativeOrAbsolute), 299, 46);
                // The trailing separator in column 8 closes the right edge of the row.
                __box61.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                __box61.BackgroundColor = global::Xamarin.Forms.Color.FromRgba(146, 144, 145, 255);
                __box61.HeightRequest = 1.000000;
                global::Xamarin.Forms.Grid.SetRow(__box61, 0);
                global::Xamarin.Forms.Grid.SetColumn(__box61, 8);
                __grid12.Children.Add(__box61);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__box61, new global::System.Uri("Pages\\TimeTableForTeacher.xaml", global::System.UriKind.RelativeOrAbsolute), 300, 46);
                // The order of Children.Add sets the vertical order in the stack. The grid goes
                // first so the rule added next lies beneath it.
                __stack.Children.Add(__grid12);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__grid12, new global::System.Uri("Pages\\TimeTableForTeacher.xaml", global::System.UriKind.RelativeOrAbsolute), 277, 42);
                // A 2-unit grey rule across the full width divides this row from the next one.
                __box62.HeightRequest = 2.000000;
                __box62.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                __box62.BackgroundColor = global::Xamarin.Forms.Color.FromRgba(146, 144, 145, 255);
                __stack.Children.Add(__box62);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__box62, new global::System.Uri("Pages\\TimeTableForTeacher.xaml", global::System.UriKind.RelativeOrAbsolute), 302, 42);
                // The stack becomes the cell's only view. Everything built above hangs from it, so
                // the cell is complete once this is set.
                __DataTemplate.View = __stack;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__stack, new global::System.Uri("Pages\\TimeTableForTeacher.xaml", global::System.UriKind.RelativeOrAbsolute), 276, 38);
                return __DataTemplate;
            }
        }
        
        /// <summary>
        /// Teacher-list twin of StudentRowTemplate: one staff row (period, time, class, subject) under the
        /// "Time / Class / Subject" header, built by the page's CreateTimeTableItemTemplate.
        /// </summary>
        private sealed partial class StaffRowTemplate {
            
            /// <summary>
            /// Must be assigned before LoadDataTemplate is called, because that method dereferences
            /// it without a check.
            /// </summary>
            internal TimeTableForTeacher root;
            
            internal object[] parentValues;
            
            /// <summary>
            /// Produces the row by calling CreateTimeTableItemTemplate on the page and then
            /// CreateContent on the returned template. The result is whatever that content is,
            /// returned unchanged as object. This class keeps no state of its own per row.
            /// </summary>
            internal object LoadDataTemplate() {
                return root.CreateTimeTableItemTemplate().CreateContent();
            }
        }
    }
}
