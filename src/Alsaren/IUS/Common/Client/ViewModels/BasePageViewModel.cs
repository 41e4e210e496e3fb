using System;
using Alsaren.IUS.Common.Client.Interfaces;

namespace Alsaren.IUS.Common.Client.ViewModels
{
    /// <summary>
    /// Base of the page view models: a busy flag for the page's indicator, and the close request
    /// that the page's view (or the UI manager) answers by closing it; CloseCommand asks for it.
    /// </summary>
    public class BasePageViewModel : ViewModel, IPageViewModel
    {
        private bool _isBusy;

        public event EventHandler ClosedRequest;

        public ButtonCommand CloseCommand { get; }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged();
                }
            }
        }

        public BasePageViewModel()
        {
            CloseCommand = new ButtonCommand(OnExecuteClose, "Close");
        }

        /// <summary>
        /// Whether the page may be left now; a page that has to ask the user first overrides it.
        /// </summary>
        public virtual bool CanLeave()
        {
            return true;
        }

        protected virtual void OnExecuteClose(object o)
        {
            OnClosedRequest();
        }

        protected virtual void OnClosedRequest()
        {
            ClosedRequest?.Invoke(this, EventArgs.Empty);
        }
    }
}
