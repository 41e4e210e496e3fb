/*
 * Holds the toolbar state for measuring on an image and turns each toolbar command into a call on
 * the shared draw manager. Line and area commands start a new shape of their type and mark that
 * tool as selected. Undo, clear, save and exit first deselect both tools. Save and exit raise
 * events so the owner can handle them, and exit also discards the shape being drawn.
 * DrawingViewModel is created alongside and reflects the shapes the manager holds.
 */
using System;
using System.Windows.Input;

using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Remedical.Measure;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels.Measure
{
    public class MeasureViewModel : ViewModel
    {
        /// <summary>
        /// Fetched once from AppManager in the constructor; each command goes through this same
        /// manager.
        /// </summary>
        private readonly IDrawManager _drawManager;
        private bool _isLineSelected;
        private bool _isAreaSelected;
        private bool _isMeasuring;

        public event EventHandler ExitMeasure;
        public event EventHandler SaveSelected;

        public bool IsLineSelected
        {
            get { return _isLineSelected; }
            set
            {
                if (_isLineSelected == value) return;
                _isLineSelected = value;
                OnPropertyChanged(nameof(IsLineSelected));
            }
        }

        public bool IsAreaSelected
        {
            get { return _isAreaSelected; }
            set
            {
                if (_isAreaSelected == value) return;
                _isAreaSelected = value;
                OnPropertyChanged(nameof(IsAreaSelected));
            }
        }

        public bool IsMeasuring
        {
            get { return _isMeasuring; }
            set
            {
                if (_isMeasuring == value) return;
                _isMeasuring = value;
                OnPropertyChanged(nameof(IsMeasuring));
            }
        }

        public ICommand DrawLineCommand { get; }
        public ICommand DrawAreaCommand { get; }
        public ICommand UndoCommand { get; }
        public ICommand ClearCommand { get; }
        public ICommand SaveCommand { get; }
        public ICommand ExitCommand { get; }
        public ImageDrawingViewModel DrawingViewModel { get; }

        public MeasureViewModel()
        {
            _drawManager = AppManager.Instance.GetManager<IDrawManager>();

            DrawLineCommand = new RelayCommand(OnExecuteDrawLine);
            DrawAreaCommand = new RelayCommand(OnExecuteDrawArea);
            UndoCommand = new RelayCommand(OnExecuteUndo);
            ClearCommand = new RelayCommand(OnExecuteClear);
            SaveCommand = new RelayCommand(OnExecuteSaveImage);
            ExitCommand = new RelayCommand(OnExecuteExit);
            DrawingViewModel = new ImageDrawingViewModel();
        }

        /// <summary>
        /// Entering measurement mode selects the line tool by default.
        /// </summary>
        public void OnMeasure()
        {
            IsMeasuring = true;
            OnExecuteDrawLine();
        }

        private void OnExecuteDrawLine()
        {
            // Starts a StraightLine shape first, then updates the selection flags.
            _drawManager.StartNewShape(typeof(StraightLine));
            SetLineAndAreaState(true, false);
        }

        private void OnExecuteDrawArea()
        {
            _drawManager.StartNewShape(typeof(TraceArea));
            SetLineAndAreaState(false, true);
        }

        /// <summary>
        /// Clears the selection before undoing the most recent drawing shape.
        /// </summary>
        private void OnExecuteUndo()
        {
            SetLineAndAreaState(false, false);
            _drawManager.Undo<IDrawingShape>();
        }

        private void OnExecuteClear()
        {
            SetLineAndAreaState(false, false);
            // Removes all drawing shapes, not just the last one.
            _drawManager.UndoAll<IDrawingShape>();
        }

        /// <summary>
        /// Saving itself is left to the SaveSelected subscriber.
        /// </summary>
        private void OnExecuteSaveImage()
        {
            SetLineAndAreaState(false, false);
            SaveSelected?.Invoke(this, EventArgs.Empty);
        }

        private void OnExecuteExit()
        {
            IsMeasuring = false;
            SetLineAndAreaState(false, false);
            // The unfinished shape is discarded before ExitMeasure fires, so subscribers see no
            // current shape.
            _drawManager.ClearCurrentShape<IDrawingShape>();
            ExitMeasure?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Callers pass at most one true value, so at most one tool shows as selected.
        /// </summary>
        private void SetLineAndAreaState(bool lineState, bool areaState)
        {
            IsLineSelected = lineState;
            IsAreaSelected = areaState;
        }
    }
}
