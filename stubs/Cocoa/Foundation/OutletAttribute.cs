// Stands in for Foundation.OutletAttribute (Xamarin.Mac): marks a property the storyboard fills with a
// control; here NSViewController fills it with a fresh control when its view loads.
using System;

namespace Foundation
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class OutletAttribute : Attribute
    {
    }
}
