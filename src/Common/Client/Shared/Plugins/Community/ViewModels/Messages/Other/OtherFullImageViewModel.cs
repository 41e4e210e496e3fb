using System.IO;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Utilities;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.Other
{
    /// <summary>
    /// A received image shown full size, fetched from the chat storage when first shown.
    /// </summary>
    internal class OtherFullImageViewModel : IFullImageViewModel
    {
        private readonly string _imageToken;
        private byte[] _displayImage;

        public byte[] DisplayImage => _displayImage ?? (_displayImage = File.ReadAllBytes(ChatFileHelper.GetFilePath(_imageToken)));

        public OtherFullImageViewModel(string imageToken)
        {
            _imageToken = imageToken;
        }
    }
}
