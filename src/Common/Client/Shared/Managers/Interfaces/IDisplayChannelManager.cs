using System;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The display channel of the exam data on screen: opening it, changing its image quality,
    /// closing it and clearing the display cache.
    /// </summary>
    public interface IDisplayChannelManager : IClientManager
    {
        event EventHandler CurrentDisplayChannelChanged;

        event EventHandler<bool> IsLoagingStateChanged;

        IDisplayChannel CurrentDisplayChannel { get; }

        Task RequestCreateDisplayChannelAsync(ExamData examData, ImageQuality imageQuality);

        Task ChangeImageQulityAsync(ImageQuality selectedImageQuality);

        Task CloseCurrentDisplayChannelAsync();

        Task ClearDisplayCacheAsync();
    }
}
