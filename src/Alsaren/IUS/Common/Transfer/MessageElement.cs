namespace Alsaren.IUS.Common.Transfer
{
    /// <summary>
    /// The value that a message carries under its tag.
    /// </summary>
    public abstract class MessageElement
    {
    }
}
