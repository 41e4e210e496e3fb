/*
 * Builds one exam thumbnail cell per row. Each call creates a new NSTableCellView with no reuse;
 * it holds a preview image, a movie indicator overlay when needed, and the exam's Application text
 * as a caption. Every frame comes from one of two fixed layouts chosen by needBigImg. When the
 * exam has no preview bytes, a low-quality display channel downloads image data into the account's
 * DisplayCache folder, and the bytes are read again afterwards. Any selection change calls the
 * selectRow callback.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using AppKit;
using System;
using CoreGraphics;
using Foundation;
using static ObjCRuntime.Class;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;
using System.IO;
using Newtonsoft.Json;

namespace miviVel.Mac.MacControls
{
    class RemoteExamTableDelegate:NSTableViewDelegate
    {
        private readonly ILocalDataManager _localDataManager;
        private readonly IvCloudClientManager _miviVelClientManager;
        private readonly IPlatformManager _platformManager;
        private RemoteExamTableDataSource _dataSource;

        /// <summary>
        /// Takes no arguments, so the callback has to read the current selection from the table
        /// itself.
        /// </summary>
        private Action _selectRow;

        /// <summary>
        /// Chooses the layout: big uses a 390×192 cell with a 350×167 image at (121,28), small uses
        /// a 240×150 cell with a 200×125 image at (20,20).
        /// </summary>
        private bool _needBigImg;

        public RemoteExamTableDelegate(Action selectRow, RemoteExamTableDataSource datasource, bool needBigImg = false)
        {
            _miviVelClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            _localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            _selectRow = selectRow;
            this._dataSource = datasource;
            _needBigImg = needBigImg;
        }

        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            var view = new NSTableCellView(_needBigImg ? new CGRect(5, 10, 390,192) : new CGRect(5, 10, 240, 150));
            var examDataImageView = new NSImageView(_needBigImg ? new CGRect(121, 28, 350,167) : new CGRect(20, 20, 200, 125));
            // The view needs a layer before Layer.BackgroundColor can be set, so the black backing
            // shows in any space left by proportional scaling.
            examDataImageView.WantsLayer = true;
            examDataImageView.Layer.BackgroundColor = NSColor.Black.CGColor;
            examDataImageView.ImageScaling = NSImageScale.ProportionallyUpOrDown;
            var examData = _dataSource.ReportDataSource?.ExamDatas[(int) row];
            var imageData = examData?.PreviewImageBytes;
            if (imageData == null || imageData.Length == 0)
            {
                // The cache path is MiviVelFolder/AccountId/DisplayCache, so each account keeps
                // its own cached images.
                var folder = Path.Combine(_platformManager.MiviVelFolder, _localDataManager.AccountId, "DisplayCache");
                // The using block disposes the channel once DownloadImageData returns, and only
                // then is PreviewImageBytes read again.
                using (var displayChannel = _miviVelClientManager.Remedical.CreateDisplayChannel(examData, ImageQuality.Low, folder))
                {
                    displayChannel.DownloadImageData((int)row, false);
                }

                imageData = examData?.PreviewImageBytes;
                // If the bytes are still empty, the image view keeps no image and only its black
                // background shows.
                if (imageData != null && imageData.Length > 0)
                {
                    examDataImageView.Image = new NSImage(NSData.FromArray(imageData));
                }
            }
            else
            {
                examDataImageView.Image = new NSImage(NSData.FromArray(imageData));
            }

            view.AddSubview(examDataImageView);
            if (_dataSource.ReportDataSource.ExamDatas[(int) row].IsMovie)
            {
                // The overlay uses the same frame as the preview, so the centered indicator sits
                // over the middle of the thumbnail.
                var cineIndicatorImageView = new NSImageView(_needBigImg ? new CGRect(121, 28, 350, 167) : new CGRect(20, 20, 200, 125)) {Image = NSImage.ImageNamed("CineIndicator"), ImageAlignment = NSImageAlignment.Center};
                view.AddSubview(cineIndicatorImageView);
            }
            // The caption goes below the image in both layouts: the y value 3 or 0 is near the
            // cell's bottom edge.
            view.TextField = new NSTextField(_needBigImg ? new CGRect(10, 3, 573, 20) : new CGRect(20, 0, 200, 20));
            view.TextField.StringValue = _dataSource.ReportDataSource?.ExamDatas[(int) row]
                .Application;
            view.TextField.Bordered = false;
            view.TextField.Selectable = false;
            view.TextField.Editable = false;
            view.TextField.Bezeled = false;
            view.TextField.DrawsBackground = false;
            view.TextField.Alignment = NSTextAlignment.Center;
            view.BackgroundStyle = NSBackgroundStyle.Dark;
            view.AddSubview(view.TextField);
            view.Identifier = _dataSource.ReportDataSource?.ExamDatas[(int) row].Id;
            return view;
        }

        /// <summary>
        /// Fires for any selection change, including a cleared selection.
        /// </summary>
        public override void SelectionDidChange(Foundation.NSNotification notification)
        {
            _selectRow?.Invoke();
        }
    }
}
