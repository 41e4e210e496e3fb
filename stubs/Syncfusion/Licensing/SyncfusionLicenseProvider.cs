// Stand-in for Syncfusion.Licensing.SyncfusionLicenseProvider of the paid Syncfusion package, which
// can't be had here. The stand-in has no licence of its own to check.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        /// <summary>
        /// Takes the key it is given and checks nothing.
        /// </summary>
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
