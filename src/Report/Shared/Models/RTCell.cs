/*
 * Models a table cell that owns an ordered list of block elements, assigning and shifting each
 * block's Index as blocks are appended, inserted or removed. Changes to that list are re-raised as
 * BlocksCollectionChanged, and background changes as OnCellBackGroundChanged. GetAllElements
 * flattens the blocks into their inner elements, and Clone builds a parentless copy whose cloned
 * blocks are re-added through AddBlock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common;
using Alsaren.IUS.Common.Args;
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public class RTCell : Element, ICell
    {
        private readonly NotificationList<IBlockElement> _blocks;
        private RTColor _background;

        public event EventHandler<CollectionChangedArgs<IBlockElement>> BlocksCollectionChanged;
        /// <summary>
        /// Each read returns a fresh list copy, so callers get a snapshot that does not follow
        /// later additions or removals.
        /// </summary>
        public IReadOnlyList<IBlockElement> Blocks => _blocks.ToList();

        public RTColor Background
        {
            get
            {
                return _background;
            }
            set
            {
                // The event fires only when the new color is not Equal to the current one, so
                // assigning the same color stays silent.
                if (!_background.Equals(value))
                {
                    _background = value;
                    OnCellBackGroundChanged?.Invoke(this, EventArgs.Empty);
                }             
            }
        }

        public Borders Borders { get; set; }

        public event EventHandler OnCellBackGroundChanged;

        public RTCell(IGrid parent)
            : base(parent)
        {
            ElementType = ElementType.RTCell;
            _blocks = new NotificationList<IBlockElement>(OnBlocksCollectionChanged);
            _background = RTColor.Transparent;
            Borders = new Borders();
        }

        public void AddBlock(IBlockElement block)
        {
            var index = _blocks.Count;
            block.Index = index;
            _blocks.Add(block);
        }

        public void InsertBlock(IBlockElement block, int index)
        {
            // Shifts before inserting: with blocks at 0,1,2 and index 1, the old 1 and 2 become 2
            // and 3 and the new block takes 1.
            foreach (var reportElement in _blocks.Where(b => b.Index >= index))
            {
                reportElement.Index = reportElement.Index + 1;
            }
            block.Index = index;
            _blocks.Insert(index, block);
        }

        /// <summary>
        /// 取得此Cell中所有的Element
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IElement> GetAllElements()
        {
            var result = new List<IElement>();
            foreach (var element in this.Blocks)
            {
                // Paragraphs and grids contribute their inner elements, not themselves; image
                // lists and atlas elements are added as is; any other block type is left out.
                if (element is Paragraph paragraph)
                {
                    result.AddRange(paragraph.Elements);
                }
                if (element is RTGrid rtGrid)
                {
                    result.AddRange(rtGrid.Elements);
                }
                if (element is InputImageList || element is AtlasElement)
                {
                    result.Add(element);
                }
            }

            return result;
        }

        public void RemoveBlock(IBlockElement block)
        {
            if (_blocks.Contains(block))
            {
                _blocks.Remove(block);
            }

            // Closes the gap after removal: removing index 1 from 0,1,2,3 leaves 0,2,3, which
            // shift down to 0,1,2.
            foreach (var reportElement in _blocks.Where(b => b.Index >= block.Index))
            {
                reportElement.Index = reportElement.Index - 1;
            }
        }

        public void ClearBlocks()
        {
            _blocks.Clear();
        }

        private void OnBlocksCollectionChanged(object sender, CollectionChangedArgs<IBlockElement> e)
        {
            // Re-raises the list's change with the cell, not the list, as sender.
            BlocksCollectionChanged?.Invoke(this, new CollectionChangedArgs<IBlockElement>(e.RemovedItems, e.AddedItems));
        }

        public override IElement Clone()
        {
            // The copy starts with no parent. Each cloned block is re-parented to it and appended,
            // so its indices run 0,1,2 in the original order. Clones that are not block elements
            // are dropped.
            var newCell = new RTCell(null);

            InitializeCloneElement(newCell);
            newCell.Background = Background;
            newCell.Borders = this.Borders.Clone();

            foreach (var block in this.Blocks)
            {
                var newBlock = block.Clone() as IBlockElement;
                if (newBlock != null)
                {
                    newBlock.Parent = newCell;
                    newCell.AddBlock(newBlock);
                }
            }

            return newCell;
        }
    }
}
