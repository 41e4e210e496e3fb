/*
 * Backs an album picker page: the OK command closes the page once and then hands the selected
 * image paths to whatever is attached to ImagesPicked.
 */
using System;
using System.Collections.Generic;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Common.ViewModels.Albume
{
    class GalleryPageViewModel : BasePageViewModel, IGalleryPageViewModel
    {
        #region Constructor

        private bool _closed;

        private readonly object _commandLocker;

        public GalleryPageViewModel(bool isMultiPick)
        {
            _closed = false;
            _commandLocker = new object();
            IsMultiPick = isMultiPick;
            Title = TranslateHelper.Translate("Albume");
            SelectedImagePaths = new List<String>();
            OkCommand = new ButtonCommand(OnOkCommandExecute, "", null)
            {
                Description = "OK"
            };
        }

        #endregion

        #region Public properties

        /// <summary>
        /// This is a public delegate field rather than an event, so any code holding the view model
        /// can assign it outright and replace earlier handlers.
        /// </summary>
        public EventHandler<IEnumerable<String>> ImagesPicked;

        public List<string> SelectedImagePaths { get; private set; }

        public string Title { get; private set; }

        public bool IsMultiPick { get; private set; }

        public ButtonCommand OkCommand { get; private set; }

        #endregion

        #region Command event handler

        private void OnOkCommandExecute(object obj)
        {
            // The lock and the _closed flag make the command act only once. A second press, even
            // from another thread, finds _closed true and does nothing.
            lock (_commandLocker)
            {
                if (!_closed)
                {
                    _closed = true;
                    // The close request is sent before ImagesPicked is raised. Handlers receive
                    // the SelectedImagePaths list instance itself, not a copy.
                    OnClosedRequest();
                    if (ImagesPicked != null)
                    {
                        ImagesPicked.Invoke(this, SelectedImagePaths);
                    }
                }
            }
        }

        #endregion
    }
}
