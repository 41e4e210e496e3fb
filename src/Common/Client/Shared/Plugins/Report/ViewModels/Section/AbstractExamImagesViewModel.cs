/*
 * Base for report tabs that show the exam images of one ImageType. The constructor builds an
 * ExamImageViewModel for each matching image already in the report data, then listens to the local
 * exam image manager: every added image is appended to the report data and passed to
 * LocalImageArrived, which subclasses override to display it. SetReportElementValue gives the
 * edited report element to the image view models, so their selection reads from it and writes to
 * it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Alsaren.IUS.Common;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Interfaces;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;
using Alsaren.miviVel.Common.Client.Shared.Managers.Report;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Report.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Report.ViewModels.Section
{
    public abstract class AbstractExamImagesViewModel : TabItemViewModel
    {
        #region private fields

        /// <summary>
        /// Filters which stored images Initialize loads, and is the type given to images recorded
        /// from the manager.
        /// </summary>
        private readonly ImageType _imageType;

        private readonly ReportData _reportData;

        protected readonly IPlatformManager _platformManager;

        private readonly ILocalExamImageManager _localExamImageManager;

        /// <summary>
        /// Null until SetReportElementValue is called; subclasses pass it to images that arrive
        /// later.
        /// </summary>
        protected IElementValue _elementValue;

        #endregion
        #region properties

        public ObservableCollection<ExamImageViewModel> Images { get; private set; }

        public List<ExamImageViewModel> OtherUserSelectedImages { get; private set; }

        public ICommand DoubleClickImageCommand { get; }

        #endregion

        #region methods
        protected AbstractExamImagesViewModel(string actionDescription, ReportData reportData, ImageType imageType) : base(actionDescription)
        {
            _imageType = imageType;
            // Both fields must be set before Initialize, which filters _reportData.Images by
            // _imageType.
            _reportData = reportData;

            Initialize();

            DoubleClickImageCommand = new RelayCommand(OnExecuteDoubleClickImage);

            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();

            _localExamImageManager = AppManager.Instance.GetManager<ILocalExamImageManager>();
            // Subscribed after Initialize, so existing images are loaded once and only later
            // additions come through the handler.
            _localExamImageManager.LocalExamImageCollectionChanged += OnLocalExamImageCollectionChanged;
        }

        /// <summary>
        /// Only the images present now receive the element here; later ones get it from the
        /// subclass hooks through _elementValue.
        /// </summary>
        public void SetReportElementValue(IElementValue elementValue)
        {
            _elementValue = elementValue;

            foreach (var vm in Images)
            {
                vm.SetImageElementValue(elementValue);
            }
        }
        #endregion
        #region Initialize

        private void Initialize()
        {
            OtherUserSelectedImages = new List<ExamImageViewModel>();

            Images = new ObservableCollection<ExamImageViewModel>();

            var currentImages = _reportData.Images.Where(i => i.Type == _imageType).ToList();

            foreach (var imageInfo in currentImages)
            {
                var image = new ExamImageViewModel
                {
                    Name = imageInfo.Name,
                    ImageBytes = imageInfo.ImageBuffer.GetBytes()
                };

                Images.Add(image);
            }
        }
        #endregion

        /// <summary>
        /// Parameters that are not an ExamImageViewModel are ignored. IsBusy is cleared in finally,
        /// so a failed page display is logged without leaving the tab busy.
        /// </summary>
        private async void OnExecuteDoubleClickImage(object o)
        {
            try
            {
                IsBusy = true;

                if (o is ExamImageViewModel image)
                {
                    await
                        AppManager.Instance.GetManager<IUIManager>().ShowPageAsync<ILocalExamImagePageViewModel>(
                            new LocalExamImagePageViewModel(image.ImageBytes));
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Show teaching page ex :{e}");
            }
            finally
            {
                IsBusy = false;
            }
        }
        #region Image Received

        /// <summary>
        /// Only additions are handled. Each added image is appended to the report data under this
        /// tab's type before LocalImageArrived runs, so the report data gains the entry even when
        /// the subclass does not display it.
        /// </summary>
        private void OnLocalExamImageCollectionChanged(object sender, CollectionChangedArgs<LocalExamImage> args)
        {
            if (args.AddedItems != null)
            {
                foreach (LocalExamImage localExamImage in args.AddedItems)
                {
                    _reportData.Images.Add(new ImageInfo
                    {
                        ImageBuffer = new ByteBuffer(localExamImage.ImageBytes),
                        Type = _imageType,
                        Name = localExamImage.Id
                    });

                    LocalImageArrived(localExamImage);
                }
            }
        }

        /// <summary>
        /// Empty by default; subclasses add view models to Images for the image kinds they show.
        /// </summary>
        protected virtual void LocalImageArrived(LocalExamImage localExamImage)
        {
        }
        #endregion

        protected override void DoDispose()
        {
            // The manager's event holds a reference to this handler, so unsubscribing stops it
            // from calling into the tab after disposal.
            _localExamImageManager.LocalExamImageCollectionChanged -= OnLocalExamImageCollectionChanged;
            base.DoDispose();
        }

    }
}
