// Stand-in for Microsoft.Phone.Marketplace.LicenseInformation of the Windows Phone SDK: the app
// store can't be reached, so the app is never paid for and always runs as a trial.
namespace Microsoft.Phone.Marketplace
{
    public sealed class LicenseInformation
    {
        public bool IsTrial()
        {
            return true;
        }
    }
}
