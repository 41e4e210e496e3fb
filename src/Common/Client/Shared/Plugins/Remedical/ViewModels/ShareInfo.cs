/*
 * Plain mutable record of one share: target, title, text, image link and link, passed to the
 * platform share.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    public class ShareInfo
    {
        public ShareTarget Target;
        public string Title;
        public string Text;
        public string ImageUrl;
        public string Url;
    }
}
