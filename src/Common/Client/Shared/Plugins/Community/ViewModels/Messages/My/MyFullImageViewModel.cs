using System.IO;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.My
{
    /// <summary>
    /// An image of this account shown full size, read from its file when first shown.
    /// </summary>
    internal class MyFullImageViewModel : IFullImageViewModel
    {
        private readonly string _imagePath;
        private byte[] _displayImage;

        public byte[] DisplayImage => _displayImage ?? (_displayImage = File.ReadAllBytes(_imagePath));

        public MyFullImageViewModel(string imagePath)
        {
            _imagePath = imagePath;
        }
    }
}
