using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Service.DeviceDatas
{
    /// <summary>
    /// Asks for the storage server that keeps the terminals' exam data.
    /// </summary>
    internal class GetTerminalDataTargetUrlRequest : ClientRequestMessage
    {
        public GetTerminalDataTargetUrlRequest()
            : base(RemedicalTags.GetTerminalDataTargetUrl)
        {
        }
    }
}
