/*
 * Writes an exception to the trace listeners. Also adds an extension method that copies any
 * sequence into a new ObservableCollection for view models to bind to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace Cydanor
{
    public static class Logger
    {
        public static void SendErrorLog(Exception ex)
        {
            Trace.WriteLine(ex);
        }

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return new ObservableCollection<T>(source);
        }
    }
}
