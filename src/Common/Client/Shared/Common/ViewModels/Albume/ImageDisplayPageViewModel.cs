/*
 * Shows one image at a time from a fixed list, with next and previous commands that step through
 * it and a save command that stores the shown image locally. Setting CurrentItem recomputes which
 * navigation commands are visible, so their visibility follows the current position.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Common.ViewModels.Albume
{
    class ImageDisplayPageViewModel : BasePageViewModel, IImageDisplayPageViewModel
    {
        #region Constructor

        private readonly IList<IFullImageViewModel> _items;

        private IFullImageViewModel _currentItem;

        public ImageDisplayPageViewModel(IList<IFullImageViewModel> items, IFullImageViewModel currentItem)
        {
            _items = items;
            // The commands are created before CurrentItem is assigned, because its setter calls
            // RefreshCommandStatus, which reads them.
            NextItemCommand = new ButtonCommand(OnNextItemCommandExecute, "", null);
            PreviousItemCommand = new ButtonCommand(OnPreviousItemCommandExecute, "", null);
            SaveCommand = new ButtonCommand(OnSaveCommandExecute , "", null );
            // If currentItem is null, the setter sees no change and skips RefreshCommandStatus, so
            // both commands keep their initial visibility.
            CurrentItem = currentItem;
        }

        #endregion

        #region Public properties

        public IFullImageViewModel CurrentItem
        {
            get { return _currentItem; }
            private set
            {
                if (_currentItem != value)
                {
                    _currentItem = value;
                    RefreshCommandStatus();
                    OnPropertyChanged("CurrentItem");
                }
            }
        }

        public ButtonCommand NextItemCommand { get; private set; }

        public ButtonCommand PreviousItemCommand { get; private set; }

        public ButtonCommand SaveCommand { get; private set; }
        #endregion

        #region  Command event handler

        private void OnSaveCommandExecute( object obj)
        {
            var _iPlatformManager = AppManager.Instance.GetManager<IPlatformManager>();
            var _uiManager = AppManager.Instance.GetManager<IUIManager>();
            var result = _iPlatformManager.ImageHelper.StoreImageToLocal(CurrentItem.DisplayImage, string.Empty);
            _uiManager.ShowHintMessage( result? "SaveImageSuccess" : "SaveImageFail");
        }

        private void RefreshCommandStatus()
        {
            var index = _items.IndexOf(CurrentItem);
            // With 3 items and the current one at index 2, Next is hidden (3 <= 2 is false) and
            // Previous is shown. An item not in the list gives index -1, which shows Next and
            // hides Previous.
            NextItemCommand.IsVisible = (index + 1) <= _items.Count -1;
            PreviousItemCommand.IsVisible = (index - 1) >= 0;
        }

        private void OnNextItemCommandExecute(object obj)
        {
            var index = _items.IndexOf(CurrentItem) + 1;
            // The index is clamped at the last position, so Next on the last item selects the same
            // item again and the setter does nothing. From an item not in the list, -1 + 1 lands
            // on the first item.
            if (index > _items.Count - 1)
            {
                index = _items.Count - 1;
            }
            CurrentItem = _items.ElementAt(index);
        }

        private void OnPreviousItemCommandExecute(object obj)
        {
            var index = _items.IndexOf(CurrentItem) - 1;
            // The index is clamped at 0 the same way, so Previous on the first item leaves
            // CurrentItem unchanged.
            if (index < 0)
            {
                index = 0;
            }
            CurrentItem = _items.ElementAt(index);
        }

        #endregion
    }
}
