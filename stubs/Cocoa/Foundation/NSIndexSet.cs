// Stands in for Foundation.NSIndexSet (Xamarin.Mac): an ordered set of row indexes.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Foundation
{
    public class NSIndexSet : NSObject, IEnumerable<nuint>
    {
        private readonly nuint[] _indexes;

        private NSIndexSet(nuint[] indexes)
        {
            _indexes = indexes.Distinct().OrderBy(i => i).ToArray();
        }

        public nuint Count => (nuint)_indexes.Length;

        public static NSIndexSet FromArray(nuint[] items)
        {
            return new NSIndexSet(items);
        }

        public IEnumerator<nuint> GetEnumerator()
        {
            return ((IEnumerable<nuint>)_indexes).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
