/*
 * Keeps the report id chosen for a web-view preview and decides when to load it. A selection made
 * before the view first appears is loaded by ViewDidAppear, and later selections call InitData
 * directly.
 */
using AppKit;
using Foundation;
using System;
using WebKit;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace miviVel.Mac.Controller
{
    public partial class ReportPreviewViewController : NSViewController
    {
        /// <summary>
        /// Set after the first appearance; until then selections are only stored.
        /// </summary>
        private bool _isInit;
        private string _reportId;
        private readonly IvCloudClientManager _miviVelClientManager;

        public ReportPreviewViewController(IntPtr handle) : base(handle)
        {
            _isInit = false;
            _reportId = string.Empty;
            _miviVelClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();

            InitData();
            _isInit = true;
        }

        public async void OnSelectReportChanged(string reportId)
        {
            _reportId = reportId;

            if (_isInit)
                InitData();
        }

        private void InitData()
        {

        }
    }
}
