// Stands in for Foundation.RegisterAttribute (Xamarin.Mac): the name a class is known by to the
// storyboard; here the storyboard stand-in finds classes by it.
using System;
using System.Linq;
using System.Reflection;

namespace Foundation
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// The first class of the loaded assemblies that is registered and matches.
        /// </summary>
        internal static Type FindType(Func<Type, RegisterAttribute, bool> match)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                foreach (var type in types)
                {
                    var attribute = type.GetCustomAttribute<RegisterAttribute>(false);
                    if (attribute != null && match(type, attribute))
                    {
                        return type;
                    }
                }
            }
            return null;
        }
    }
}
