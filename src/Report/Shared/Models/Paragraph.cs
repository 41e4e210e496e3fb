/*
 * Holds an ordered run of inline elements for a report paragraph and keeps each child's Index
 * equal to its position in the list. Add, insert and remove renumber the affected children, and
 * each change to the underlying list is raised again through ElementsCollectionChanged with the
 * paragraph as sender. Cloning rebuilds the paragraph from cloned inline children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common;
using Alsaren.IUS.Common.Args;
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public class Paragraph : Element, IParagraph
    {
        private readonly NotificationList<IElement> _elements;
        public event EventHandler<CollectionChangedArgs<IElement>> ElementsCollectionChanged;

        /// <summary>
        /// 行距
        /// </summary>
        public float LineSpace { get; set; }
        /// <summary>
        /// 行中的所有子Element
        /// </summary>
        public IReadOnlyList<IElement> Elements => this._elements.ToList();

        public Paragraph(IReportElement parent) : base(parent)
        {
            ElementType = ElementType.Paragraph;
            this._elements = new NotificationList<IElement>(this.OnElementsCollectionChanged);
        }

        private void OnElementsCollectionChanged(object sender, CollectionChangedArgs<IElement> e)
        {
            this.ElementsCollectionChanged?.Invoke(this, new CollectionChangedArgs<IElement>(e.RemovedItems, e.AddedItems));
        }

        /// <summary>
        /// 在Paragraph末端新增Element
        /// </summary>
        /// <param name="element"></param>
        public void AddElement(IInLineElemnt element)
        {
            // The current count is the next free position, so with three children the new one gets
            // Index 3.
            var index = this._elements.Count;
            element.Index = index;
            this._elements.Add(element);
        }

        /// <summary>
        /// 插入文字在指定的index位置
        /// </summary>
        /// <param name="element"></param>
        /// <param name="index"></param>
        public void InsertElement(IInLineElemnt element, int index)
        {
            //先把目前index位置，以及之後的Element(index都需要自增1，以確保插入的element正確)
            var olds = this._elements.Where(b => b.Index >= index);
            // Shifting first frees the target slot: inserting at 1 into indices 0,1,2 turns them
            // into 0,2,3 before the new element takes 1.
            foreach (var old in olds)
            {
                old.Index += 1;
            }
            element.Index = index;
            this._elements.Insert(index, element);
        }

        /// <summary>
        /// 刪除指定的Element
        /// </summary>
        /// <param name="element"></param>
        public void RemoveElement(IElement element)
        {
            this._elements.Remove(element);
            //将之後的Element index都自動遞減
            var left = this._elements.Where(e => e.Index >= element.Index);
            // The removed element keeps its old Index, which is used to find and decrement the
            // children that followed it.
            foreach (var leftElemnt in left)
            {
                leftElemnt.Index -= 1;
            }
        }

        /// <summary>
        /// 刪除指定的Element
        /// </summary>
        /// <param name="elementIndex"></param>
        public void RemoveElement(int elementIndex)
        {
            // Looks up by list position through Elements, which builds a fresh copy of the list on
            // each access.
            var element = this.Elements[elementIndex];
            this._elements.Remove(element);
            //将之後的Element index都自動遞減
            var left = this._elements.Where(e => e.Index >= elementIndex);
            foreach (var leftElemnt in left)
            {
                leftElemnt.Index -= 1;
            }
        }


        public override IElement Clone()
        {
            var cloneElement = new Paragraph(null);
            this.InitializeCloneElement(cloneElement);
            cloneElement.LineSpace=this.LineSpace;
            //複製每個輸入元素
            foreach (var element in this.Elements)
            {
                // Only inline children are copied; each clone is reparented to the new paragraph,
                // and AddElement numbers them from zero in order.
                if (element is IInLineElemnt)
                {
                    var clone = element.Clone() as IInLineElemnt;
                    if (clone != null)
                    {
                        clone.Parent = cloneElement;
                        cloneElement.AddElement(clone);
                    }
                }
            }
            return cloneElement;
        }
    }
}
