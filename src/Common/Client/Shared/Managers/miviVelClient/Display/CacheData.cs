/*
 * Holds a long position and an int size, both set by the constructor and still writable through
 * public setters.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient.Display
{
    class CacheData
    {
        public const int RawSize = 12;

        public long Position { get; set; }

        public int Size { get; set; }

        public CacheData(long position, int size)
        {
            Position = position;
            Size = size;
        }
    }
}
