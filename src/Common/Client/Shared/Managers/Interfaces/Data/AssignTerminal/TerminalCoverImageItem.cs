namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AssignTerminal
{
    /// <summary>
    /// One size of a terminal cover picture.
    /// </summary>
    public class TerminalCoverImageItem
    {
        public CoverIamgeType IamgeType { get; }

        public byte[] ImageData { get; }

        public TerminalCoverImageItem(CoverIamgeType iamgeType, byte[] imageData)
        {
            IamgeType = iamgeType;
            ImageData = imageData;
        }
    }
}
