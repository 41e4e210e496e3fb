/*
 * Keeps a paged list of student terminal image thumbnails, filtered by whether the images were
 * submitted. InitData and the show-more command only ask the teaching manager to fetch. The list
 * itself changes only in the StudentTerminalImageDatasChanged handler, which applies removals and
 * additions matched by image Id.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using System.Collections.ObjectModel;
using System.Linq;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.ViewModels
{
    public class ImageManageViewModel : AbstractTeachingTabItemViewModel
    {
        private bool _isSubmitted;

        public ObservableCollection<ImageThumbnailViewModel> ImageList { get; }

        public ButtonCommand RefreshCommand { get; set; }

        public ButtonCommand ShowMoreCommand { get; set; }

        public bool IsSubmitted
        {
            get { return _isSubmitted; }
            set
            {
                // The value is stored before InitData because the fetch reads _isSubmitted. Every
                // assignment reloads, even when the value is unchanged.
                _isSubmitted = value;
                InitData();
                OnPropertyChanged(() => IsSubmitted);
            }
        }

        public ImageManageViewModel(string actionDescription)
            : base(actionDescription)
        {
            ImageList = new ObservableCollection<ImageThumbnailViewModel>();

            RefreshCommand = new ButtonCommand(OnRefresh);
            ShowMoreCommand = new ButtonCommand(OnExecuteShowMore);

            // The handler is attached only when a manager exists, but InitData and show-more call
            // TeachingManager without a null check.
            if (TeachingManager != null)
            {
                TeachingManager.StudentTerminalImageDatasChanged += OnStudentTerminalImageDatasChanged;
            }
        }

        public override async void InitData()
        {
            IsBusy = true;
            // The list is cleared before the fetch so that items raised by the changed event land
            // in an empty list.
            ImageList.Clear();

            // The awaited result is not used here, and offset 0 asks for the first page.
            await TeachingManager.GetTerminalImageDatas(_isSubmitted, 0, null);

            base.InitData();
            IsBusy = false;
        }

        private void OnStudentTerminalImageDatasChanged(object sender, CollectionChangedArgs<TeachingTerminalImageData> args)
        {
            if (args.RemovedItems != null)
            {
                foreach (var item in args.RemovedItems)
                {
                    // When no thumbnail matches, Remove receives null and removes nothing.
                    ImageList.Remove(ImageList.FirstOrDefault(a => a.ImageData.Id == item.Id));
                }
            }
            if (args.AddedItems != null)
            {
                foreach (var item in args.AddedItems)
                {
                    // An image whose Id is already listed is skipped, so overlapping pages never
                    // add a duplicate.
                    if (ImageList.FirstOrDefault(x => x.ImageData.Id == item.Id) == null)
                    {
                        ImageList.Add(new ImageThumbnailViewModel(item)); 
                    }
                }
            }
        }

        public void OnRefresh(object o)
        {
            InitData();
        }

        private async void OnExecuteShowMore(object obj)
        {
            IsBusy = true;
            // The current count is the paging offset. With 20 thumbnails loaded, the next request
            // starts at 20.
            await TeachingManager.GetTerminalImageDatas(_isSubmitted, ImageList.Count, null);
            IsBusy = false;
        }
    }
}
