using System;

namespace Alsaren.IUS.Common.Utilities
{
    public static class IdHelper
    {
        /// <summary>
        /// Makes a new unique id; a string id is a Guid in 32 hex digits.
        /// </summary>
        public static T Generate<T>()
        {
            return (T)(object)Guid.NewGuid().ToString("N");
        }
    }
}
