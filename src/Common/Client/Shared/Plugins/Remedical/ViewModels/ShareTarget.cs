namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    /// <summary>
    /// Where a share goes.
    /// </summary>
    public enum ShareTarget
    {
        Wechat,
        WechatMoments,
        WhatsApp,
        Facebook
    }
}
