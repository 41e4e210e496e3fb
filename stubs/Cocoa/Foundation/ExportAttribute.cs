// Stands in for Foundation.ExportAttribute (Xamarin.Mac): the selector a method answers to.
using System;

namespace Foundation
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ExportAttribute : Attribute
    {
        public ExportAttribute(string selector)
        {
            Selector = selector;
        }

        public string Selector { get; }
    }
}
