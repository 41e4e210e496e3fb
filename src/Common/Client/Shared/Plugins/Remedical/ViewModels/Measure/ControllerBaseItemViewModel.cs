using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels.Measure
{
    /// <summary>
    /// An item that picks which cross guider of the measured shape moves. Selecting it makes its
    /// guider the shape's selected one; a new shape is announced to the subclass.
    /// </summary>
    public abstract class ControllerBaseItemViewModel : ViewModel
    {
        private IDrawingShape _shape;
        private bool _isSelected;

        public IDrawingShape Shape
        {
            get { return _shape; }
            set
            {
                if (_shape != value)
                {
                    _shape = value;
                    OnPropertyChanged(() => Shape);
                    if (_shape != null)
                    {
                        OnNewShapeAssigned();
                    }
                }
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged(() => IsSelected);
                    if (_isSelected && _shape != null)
                    {
                        ChangeSelectedCrossGuider();
                    }
                }
            }
        }

        protected ControllerBaseItemViewModel(string name)
        {
        }

        protected abstract void ChangeSelectedCrossGuider();

        protected abstract void OnNewShapeAssigned();
    }
}
