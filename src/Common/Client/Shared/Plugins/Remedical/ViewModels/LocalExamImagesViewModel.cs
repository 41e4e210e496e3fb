/*
 * Keeps an observable list of local exam images in step with the image manager, and opens a single
 * image page when an image is double-clicked. The constructor subscribes to the manager's
 * collection-changed event. That handler copies removals and additions into Images on the main
 * dispatcher, matching images by Id. DoDispose must run to drop the subscription.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    public class LocalExamImagesViewModel : TabItemViewModel
    {
        private readonly ILocalExamImageManager _localExamImageManager;
        private readonly IPlatformManager _platformManager;
        public ObservableCollection<LocalExamImage> Images { get; }
        public ICommand DoubleClickImageCommand { get; }

        public LocalExamImagesViewModel()
            :base("LoadingLocalImages")
        {
            Description = "Local";
            Images = new ObservableCollection<LocalExamImage>();
            DoubleClickImageCommand = new RelayCommand(OnExecuteDoubleClickImage);

            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            _localExamImageManager = AppManager.Instance.GetManager<ILocalExamImageManager>();
            _localExamImageManager.LocalExamImageCollectionChanged += OnLocalExamImageCollectionChanged;
        }

        /// <summary>
        /// The command parameter is the clicked item, and anything that is not a LocalExamImage,
        /// including null, shows nothing. IsBusy is set for the await and cleared in finally, so a
        /// failed page display is only logged and never leaves the view busy.
        /// </summary>
        private async void OnExecuteDoubleClickImage(object o)
        {
            try
            {
                IsBusy = true;
                LocalExamImage item = o as LocalExamImage;
                if(item != null)
                {
                    await AppManager.Instance.GetManager<IUIManager>().ShowPageAsync<ILocalExamImagePageViewModel>(new LocalExamImagePageViewModel(item.ImageBytes), false);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Show local exam image page ex :{ex}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Removals are applied before additions. When one change both removes and adds an image
        /// with Id 7, the old entry leaves the list and the new instance takes its place. Each
        /// change goes through a synchronous Invoke, so Images is only modified on the main
        /// dispatcher.
        /// </summary>
        private void OnLocalExamImageCollectionChanged(object sender, CollectionChangedArgs<LocalExamImage> args)
        {
            if (args.RemovedItems != null)
            {
                foreach (var item in args.RemovedItems)
                {
                    var existItem = Images.FirstOrDefault(x => x.Id == item.Id);
                    if (existItem != null)
                    {
                        _platformManager.MainDispatcher.Invoke(() => Images.Remove(existItem));
                    }
                }
            }

            if (args.AddedItems != null)
            {
                foreach (var item in args.AddedItems)
                {
                    // Worksheet and OB graph images are kept out of this list even when the
                    // manager reports them.
                    if (item is WorkSheetImage)
                    {
                        continue;
                    }
                    if (item is ObGraphImage)
                    {
                        continue;
                    }
                    // An image is added only when no entry shares its Id, so repeated
                    // notifications do not duplicate it.
                    var existItem = Images.FirstOrDefault(x => x.Id == item.Id);
                    if (existItem == null)
                    {
                        _platformManager.MainDispatcher.Invoke(() =>
                        {
                            Images.Add(item);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribing stops the manager from calling back into a disposed view model, and stops
        /// its event from keeping this instance reachable.
        /// </summary>
        protected override void DoDispose()
        {
            _localExamImageManager.LocalExamImageCollectionChanged -= OnLocalExamImageCollectionChanged;
        }
    }
}
