/*
 * Base for values that hold a list of other element values: the items live in a NotificationList
 * whose change callback is forwarded as ListValueChanged, readers get copies of the list, and
 * items can be added, removed or replaced all at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common;
using Alsaren.IUS.Common.Args;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public abstract class ListElementValue<T> : IElementValue where T : IElementValue
    {
        #region 公共属性

        public event EventHandler<CollectionChangedArgs<T>> ListValueChanged;
        public event EventHandler ValueChanged;

        /// <summary>
        /// Each read builds a new List, so editing the returned sequence does not change the stored
        /// items.
        /// </summary>
        public IEnumerable<T> Value => _listElementValues.ToList();

        public ValueType ValueType { get; protected set; }

        #endregion

        #region 私有

        private readonly NotificationList<T> _listElementValues;

        #endregion

        #region 构造函数

        protected ListElementValue(IEnumerable<T> value)
        {
            _listElementValues = new NotificationList<T>(value, CollectionChangedCallback);
        }

        /// <summary>
        /// 回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="collectionChangedArgs"></param>
        private void CollectionChangedCallback(object sender, CollectionChangedArgs<T> collectionChangedArgs)
        {
            ListValueChanged?.Invoke(this, collectionChangedArgs);
        }
        #endregion

        #region 公共方法

        public object GetValue()
        {
            return _listElementValues.ToList();
        }

        public void SetValue(object value)
        {
            // Clears the list first, so null or any input that is not an IEnumerable<T> leaves it
            // empty; items are then added as given, without the duplicate check that AddValue
            // applies.
            _listElementValues.Clear();
            var topicList = value as IEnumerable<T>;
            if (topicList != null)
            {
                foreach (var topicElementValue in topicList)
                {
                    _listElementValues.Add(topicElementValue);
                }
            }
        }

        public void AddValue(T value)
        {
            // Duplicates are judged by object.Equals on the items' GetValue results, not by
            // reference or ValueEquals: a float value of 1.00005 is not treated as a duplicate of
            // 1.0 here.
            if (_listElementValues.Any(v => Equals(v.GetValue(), value.GetValue())))
                return;
            _listElementValues.Add(value);
        }

        public void RemoveValue(T value)
        {
            var valueToRemove = _listElementValues.FirstOrDefault(v => Equals(v.GetValue(), value.GetValue()));
            if (valueToRemove != null)
                _listElementValues.Remove(valueToRemove);
        }

        #endregion

        #region 抽象方法

        public abstract IElementValue Clone();

        #endregion
    }
}
