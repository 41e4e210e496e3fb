// Stands in for ObjCRuntime.Selector (Xamarin.Mac): a method name as the Objective-C runtime knows it.
// Sending it finds the method by its [Export]/[Action] selector (or its own name) and calls it.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Foundation;

namespace ObjCRuntime
{
    public class Selector
    {
        public Selector(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// Calls the target's method for this selector with the arguments it takes; false when it has none.
        /// </summary>
        internal bool Send(object target, params object[] args)
        {
            var method = FindMethod(target.GetType());
            if (method == null)
            {
                return false;
            }
            var values = method.GetParameters().Select((p, i) => i < args.Length ? args[i] : null).ToArray();
            try
            {
                method.Invoke(target, values);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Throw(ex.InnerException);
            }
            return true;
        }

        private MethodInfo FindMethod(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var method = t.GetMethods(flags).FirstOrDefault(m => m.GetCustomAttribute<ExportAttribute>()?.Selector == Name)
                    ?? t.GetMethods(flags).FirstOrDefault(m => m.Name == Name);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }
    }
}
