/*
 * Mirrors a grid model as a dictionary of cell view models keyed by cell position and keeps it in
 * step with the model. The constructor builds a view model for each model cell and subscribes to
 * the model's row, column and cell events; DoDispose removes the same handlers. Row and column
 * changes set IsChanged and are raised again with this view model as the sender. Cell changes
 * update Cells and are reported through CellsChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Args;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    public class GridViewModel : BlockViewModel<IGrid>
    {
        /// <summary>
        /// Each read copies the model's definitions into a new list, so edits to the returned list
        /// do not reach the model.
        /// </summary>
        public IList<RTRowDefinition> RowDefinitions => Element.RowDefinitions.ToList();

        public IList<RTColumnDefinition> ColumnDefinitions => Element.ColumnDefinitions.ToList();

        public Dictionary<CellPostion, CellViewModel> Cells { get; }

        public event EventHandler<CollectionChangedArgs<KeyValuePair<CellPostion, CellViewModel>>> CellsChanged;

        public CellViewModel CurrentCell { get; set; }

        public event EventHandler<CollectionChangedArgs<RTColumnDefinition>> ColumnDefinitionCollectionChanged;

        public event EventHandler<CollectionChangedArgs<RTRowDefinition>> RowDefinitionCollectionChanged;

        /// <summary>
        /// Flattens the elements of every cell through GetAllElements, in the dictionary's
        /// enumeration order.
        /// </summary>
        public IEnumerable<IElementViewModel> Elements => Cells.Values.SelectMany(v => v.GetAllElements());

        public GridViewModel(IGrid element, ReportInfo reportInfo = null) : base(element)
        {
            Cells = new Dictionary<CellPostion, CellViewModel>();

            foreach (var cell in element.Cells)
            {
                // Model cells that do not map to a CellViewModel are left out of Cells.
                var cellViewModel = CreateElementViewModel(cell.Value, this, reportInfo) as CellViewModel;

                if (cellViewModel != null)
                {
                    Cells.Add(cell.Key, cellViewModel);
                }
            }

            element.ColumnDefinitionCollectionChanged += OnColumnDefinitionCollectionChanged;
            element.RowDefinitionCollectionChanged += OnRowDefinitionCollectionChanged;
            element.CellsChanged += OnCellChanged;
        }

        private void OnRowDefinitionCollectionChanged(object sender,
            CollectionChangedArgs<RTRowDefinition> e)
        {
            IsChanged = true;
            RowDefinitionCollectionChanged?.Invoke(this, e);
        }

        private void OnColumnDefinitionCollectionChanged(object sender,
            CollectionChangedArgs<RTColumnDefinition> e)
        {
            IsChanged = true;
            ColumnDefinitionCollectionChanged?.Invoke(this, e);
        }

        public void MergeCell(int startRowIndex, int endRowIndex, int startColumnIndex, int endColumnIndex)
        {
            // Marks the grid changed and leaves the merge to the model; Cells changes only if the
            // model then raises CellsChanged.
            IsChanged = true;
            Element.MergeCell(startRowIndex, endRowIndex, startColumnIndex, endColumnIndex);
        }

        public CellViewModel GetCell(int rowIndex, int columnIndex)
        {
            // Scans the pairs instead of indexing by key; when nothing matches, the default pair's
            // Value is null.
            return Cells.FirstOrDefault(c => c.Key.Row == rowIndex && c.Key.Column == columnIndex).Value;
        }

        protected override void DoDispose()
        {
            base.DoDispose();

            Element.ColumnDefinitionCollectionChanged -= OnColumnDefinitionCollectionChanged;
            Element.RowDefinitionCollectionChanged -= OnRowDefinitionCollectionChanged;
            Element.CellsChanged -= OnCellChanged;
        }

        /// <summary>
        /// Removals are applied before additions, so a position listed in both ends up with a fresh
        /// CellViewModel built from Element.GetCell. Removed positions that are not in Cells and
        /// added positions already in Cells are skipped. CellsChanged is raised once with the pairs
        /// actually removed and added, even when both lists are empty.
        /// </summary>
        protected virtual void OnCellChanged(object sender, CellsChangedArgs e)
        {
            var added = new List<KeyValuePair<CellPostion, CellViewModel>>();
            var removed = new List<KeyValuePair<CellPostion, CellViewModel>>();

            foreach (var cell in e.RemovedCells)
            {
                if (Cells.ContainsKey(cell.Key))
                {
                    removed.Add(new KeyValuePair<CellPostion, CellViewModel>(cell.Key, Cells[cell.Key]));
                    Cells.Remove(cell.Key);
                }
            }

            foreach (var cell in e.AddedCells)
            {
                if (!Cells.ContainsKey(cell.Key))
                {
                    var cellModel = Element.GetCell(cell.Key.Row, cell.Key.Column);

                    if (cellModel != null)
                    {
                        // No ReportInfo is passed here, so cells added after construction are
                        // built with a null reportInfo.
                        var cellViewModel = CreateElementViewModel(cellModel, this) as CellViewModel;

                        if (cellViewModel != null)
                        {
                            Cells.Add(cell.Key, cellViewModel);
                            added.Add(new KeyValuePair<CellPostion, CellViewModel>(cell.Key, cellViewModel));
                        }
                    }
                }
            }

            CellsChanged?.Invoke(this,
                new CollectionChangedArgs<KeyValuePair<CellPostion, CellViewModel>>(removed, added));
        }
    }
}
