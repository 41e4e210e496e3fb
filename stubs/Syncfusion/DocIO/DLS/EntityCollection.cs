// Stand-in for Syncfusion.DocIO.DLS.EntityCollection of the paid Syncfusion DocIO package: the
// ordered children of a text body, paragraph or content control. An entity has one owner: adding
// it here takes it out of the collection that held it before.
using System.Collections;
using System.Collections.Generic;

namespace Syncfusion.DocIO.DLS
{
    public class EntityCollection : IEnumerable<Entity>
    {
        private readonly List<Entity> _items = new List<Entity>();
        private readonly Entity _owner;

        internal EntityCollection(Entity owner)
        {
            _owner = owner;
        }

        public Entity FirstItem => _items.Count > 0 ? _items[0] : null;

        public void Add(IEntity entity)
        {
            var item = (Entity)entity;
            item.OwnerCollection?.Remove(item);
            _items.Add(item);
            item.Owner = _owner;
            item.OwnerCollection = this;
        }

        public void Remove(IEntity entity)
        {
            var item = (Entity)entity;
            if (_items.Remove(item))
            {
                item.Owner = null;
                item.OwnerCollection = null;
            }
        }

        public void Clear()
        {
            foreach (var item in _items)
            {
                item.Owner = null;
                item.OwnerCollection = null;
            }
            _items.Clear();
        }

        public IEnumerator<Entity> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
