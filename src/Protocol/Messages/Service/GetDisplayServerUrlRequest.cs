using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Service
{
    /// <summary>
    /// Asks for the display server that streams the frames of exam images.
    /// </summary>
    internal class GetDisplayServerUrlRequest : ClientRequestMessage
    {
        public GetDisplayServerUrlRequest()
            : base(RemedicalTags.GetDisplayServerUrl)
        {
        }
    }
}
