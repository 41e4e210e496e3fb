/*
 * Page view model that holds the QR code image bytes for a report. The setter raises change
 * notification only when a different array reference is assigned, so refilling the same array
 * raises none.
 */
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    public class ReportQrCodePageViewModel : BasePageViewModel, IReportQrCodePageViewModel
    {
        private byte[] _qrCodeData;

        public byte[] QrCodeData
        {
            get { return _qrCodeData; }
            set
            {
                if (_qrCodeData == value)
                    return;
                _qrCodeData = value;
                OnPropertyChanged("QrCodeData");
            }
        }

        public ReportQrCodePageViewModel(byte[] qrData)
        {
            QrCodeData = qrData;
        }
    }
}
