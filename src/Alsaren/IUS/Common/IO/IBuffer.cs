namespace Alsaren.IUS.Common.IO
{
    /// <summary>
    /// A block of bytes, held in memory or in a file.
    /// </summary>
    public interface IBuffer
    {
        int Size { get; }

        byte[] GetBytes();
    }
}
