// Stands in for Foundation.ActionAttribute (Xamarin.Mac): the selector of an action method a control
// sends; the terminal driver's "act" line sends it.
using System;

namespace Foundation
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ActionAttribute : ExportAttribute
    {
        public ActionAttribute(string selector) : base(selector)
        {
        }
    }
}
