/*
 * Shares an exam report, image or video, identified by a share type and key, through messaging
 * apps on phones or through a link and QR code on other systems. ShowSharePopup must run first. It
 * fetches the share info from the share manager in the current language. On Android and iOS it
 * then sets which app targets are visible from the installed apps and raises SharePopup. On other
 * systems it fills the remark, link and QR image and opens this view model as a page. DoShare,
 * bound to ShareCommand, later completes that same share info with the chosen target, translates
 * its title and text, hands it to the platform share and raises ShareEnd.
 */
using System;
using System.Windows.Input;
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    /// <summary>
    /// 分享报告
    /// </summary>
    public class ShareRemedicalPageViewModel : BasePageViewModel, IShareRemedicalPageViewModel
    {
        private ShareType _shareType;
        private string _shareKey;

        private string _shareUrl;
        private byte[] _qrCodeData;

        private bool _qrCodeVisible;
        private string _shareRemark;

        /// <summary>
        /// Null until ShowSharePopup runs, and it stays null when the share manager returns
        /// nothing. DoShare reads it without a check, so ShowSharePopup must first have found share
        /// info.
        /// </summary>
        private ShareInfo _shareInfo;

        private bool _wechatVisible;
        private bool _wechatMomentsVisible;
        private bool _facebookVisible;
        private bool _whatsappVisible;
        private bool _invalidShareVisible;
        
        private IShareManager _shareManager;
        private readonly IPlatformManager _platformManager;

        #region IIndependentPopup implementation

        /// <summary>
        /// Raised on Android and iOS once target visibility and the remark are set.
        /// </summary>
        public EventHandler SharePopup;

        /// <summary>
        /// Raised after the platform share call, but not when DoShare gets a target name it does
        /// not know.
        /// </summary>
        public EventHandler ShareEnd;

        #endregion

        #region properties

        public string ShareUrl
        {
            get { return _shareUrl; }
            set
            {
                if (_shareUrl != value)
                {
                    _shareUrl = value;
                    OnPropertyChanged(() => ShareUrl);
                }
            }
        }

        public byte[] QrCodeData
        {
            get { return _qrCodeData; }
            set
            {
                // Compares array references, so assigning a new array with the same bytes still
                // raises a change.
                if (_qrCodeData != value)
                {
                    _qrCodeData = value;
                    OnPropertyChanged(() => QrCodeData);
                }
            }
        }

        public bool QrCodeVisible
        {
            get { return _qrCodeVisible; }
            set
            {
                if (_qrCodeVisible != value)
                {
                    _qrCodeVisible = value;
                    OnPropertyChanged(() => QrCodeVisible);
                }
            }
        }

        public string ShareRemark
        {
            get { return _shareRemark; }
            set
            {
                if (_shareRemark != value)
                {
                    _shareRemark = value;
                    OnPropertyChanged(() => ShareRemark);
                }
            }
        }

        public bool WechatVisible
        {
            get
            {
                return _wechatVisible;
            }
            set
            {
                if (_wechatVisible != value)
                {
                    _wechatVisible = value;
                    OnPropertyChanged(() => WechatVisible);
                }
            }
        }

        public bool WechatMomentsVisible
        {
            get
            {
                return _wechatMomentsVisible;
            }
            set
            {
                if (_wechatMomentsVisible != value)
                {
                    _wechatMomentsVisible = value;
                    OnPropertyChanged(() => WechatMomentsVisible);
                }
            }
        }

        public bool FacebookVisible
        {
            get
            {
                return _facebookVisible;
            }
            set
            {
                if (_facebookVisible != value)
                {
                    _facebookVisible = value;
                    OnPropertyChanged(() => FacebookVisible);
                }
            }
        }

        public bool WhatsappVisible
        {
            get
            {
                return _whatsappVisible;
            }
            set
            {
                if (_whatsappVisible != value)
                {
                    _whatsappVisible = value;
                    OnPropertyChanged(() => WhatsappVisible);
                }
            }
        }

        public bool InvalidShareVisible
        {
            get
            {
                return _invalidShareVisible;
            }
            set
            {
                if (_invalidShareVisible != value)
                {
                    _invalidShareVisible = value;
                    OnPropertyChanged(() => InvalidShareVisible);
                }
            }
        }

        public ICommand ShareCommand { get; }

        #endregion
        #region ctor

        public ShareRemedicalPageViewModel(ShareType shareType, string shareKey)
        {
            _shareType = shareType;
            _shareKey = shareKey;

            _shareManager = AppManager.Instance.GetManager<IShareManager>();
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();

            ShareCommand = new ButtonCommand(DoShare, "", null);
        }

        #endregion

        #region methods

        public void ShowSharePopup()
        {
            // Null share info is treated as a lost connection in both branches below.
            _shareInfo = _shareManager.GetShareInfo(_shareType, _shareKey, TranslateHelper.CurrentLanguage);

            if (_platformManager.OSType == OSType.Android || _platformManager.OSType == OSType.IOS )
            {
                if (_shareInfo != null)
                {
                    WechatVisible = _platformManager.IsInstalledApp("com.tencent.mm");
                    // Moments visibility follows the WeChat check exactly. Facebook is hidden in
                    // both branches, so on phones only WeChat, Moments and WhatsApp can appear.
                    WechatMomentsVisible = WechatVisible;
                    FacebookVisible = false;
                    WhatsappVisible = _platformManager.IsInstalledApp("com.whatsapp");
                    // True only when no target is visible, which here means neither WeChat nor
                    // WhatsApp is installed. For example, with only WhatsApp installed the result
                    // is false and no remark is set.
                    InvalidShareVisible = !WechatVisible && !WechatMomentsVisible && !FacebookVisible && !WhatsappVisible;

                    if (InvalidShareVisible)
                    {
                        ShareRemark = TranslateHelper.Translate("InvalidShare");
                    }
                }
                else
                {
                    WechatVisible = false;
                    WechatMomentsVisible = false;
                    FacebookVisible = false;
                    WhatsappVisible = false;
                    // Without share info every target is hidden, and the invalid-share state shows
                    // the network remark.
                    InvalidShareVisible = true;
                    ShareRemark = TranslateHelper.Translate("NetworkDisconnection");
                }

                SharePopup?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                if (_shareInfo != null)
                {
                    // Only ExamReport gets the report remark; every other share type, including
                    // images and videos, gets the image remark.
                    switch (_shareType)
                    {
                        case ShareType.ExamReport:
                            ShareRemark = TranslateHelper.Translate("ShareReportRemark");
                            break;
                        default:
                            ShareRemark = TranslateHelper.Translate("ShareImageRemark");
                            break;
                    }
                    
                    // The link and QR image are set only for a non-empty URL; with an empty URL
                    // they keep their previous values.
                    if (_shareInfo != null && !string.IsNullOrEmpty(_shareInfo.Url))
                    {
                        ShareUrl = _shareInfo.Url;
                        QrCodeVisible = true;
                        QrCodeData = QrCodeGenerator.GenerateImage(ShareUrl);
                    }
                }
                else
                {
                    ShareUrl = string.Empty;
                    QrCodeData = null;
                    QrCodeVisible = false;
                    ShareRemark = TranslateHelper.Translate("NetworkDisconnection");
                }

                var manager = AppManager.Instance.GetManager<IUIManager>();
                // The page task is not awaited. For image and video shares the display page view
                // model type is passed as the last argument; for other types it is null.
                manager.ShowPageAsync<IShareRemedicalPageViewModel>(this, false, false,
                    _shareType == ShareType.ExamImg || _shareType == ShareType.ExamVideo ? typeof(IAlsarenDisplayPageViewModel) : null);
            }
        }

        public void DoShare(object shareTarget = null)
        {
            // The command parameter's text picks the target, so the parameter must be non-null.
            // Matching is exact and case-sensitive: "WhatsApp" matches, but "Whatsapp" falls to
            // the default case.
            var name = shareTarget.ToString();
            switch (name)
            {
                case "Wechat":
                    _shareInfo.Target = ShareTarget.Wechat;
                    break;
                case "WechatMoments":
                    _shareInfo.Target = ShareTarget.WechatMoments;
                    break;
                case "Facebook":
                    _shareInfo.Target = ShareTarget.Facebook;
                    break;
                case "WhatsApp":
                    _shareInfo.Target = ShareTarget.WhatsApp;
                    break;
                default:
                    // An unknown name returns without sharing or raising ShareEnd.
                    return;
            }
            // Title and text are translated in place on the stored ShareInfo object before the
            // platform share.
            _shareInfo.Title = TranslateHelper.Translate(_shareInfo.Title);
            _shareInfo.Text = TranslateHelper.Translate(_shareInfo.Text);
            _platformManager.Share(_shareInfo);

            ShareEnd?.Invoke(this, EventArgs.Empty);
        }
        #endregion
    }
}
