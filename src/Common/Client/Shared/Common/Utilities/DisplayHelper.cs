/*
 * Converts between density-independent values and pixels with a platform scale read once, on first
 * use of the class. Both conversions add 0.5; with Scale 2, DipToPixels(10) gives 20.5.
 */
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Utilities
{
    class DisplayHelper
    {
        static readonly float Scale;
        static DisplayHelper()
        {
            Scale = AppManager.Instance.GetManager<IPlatformManager>().Scale;
        }

        public static float DipToPixels(float dipValue)
        {
            return dipValue * Scale + 0.5f;
        }

        public static float PixelsToDip(float pxValue)
        {
            return pxValue / Scale + 0.5f;
        }
    }
}
