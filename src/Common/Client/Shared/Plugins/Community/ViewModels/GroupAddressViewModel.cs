/*
 * Address view model for a group, always shown with the default group avatar and its name as the
 * display name, which sets the base pinyin name and catalog letter. The optional check function is
 * passed on to the base Checked gate. A tap opens the group info page and then loads its data.
 */
using System;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.miviVel.Common.Utilities;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    /// 群组地址类
    /// </summary>
    public class GroupAddressViewModel : AddressViewModelBase<LocalGroupAddress>
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public GroupAddressViewModel(LocalGroupAddress groupAddress, Func<bool> checkFunc = null) : base(groupAddress, checkFunc)
        {
            Icon = LoadImageHelper.LoadDefaultGroupAvatar();
            DisplayName = groupAddress.Name;
        }

        /// <summary>
        ///     进入聊天页
        /// </summary>
        protected override async void OnTouchCommandExecute(object obj)
        {
           IUIManager uiManager = AppManager.Instance.GetManager<IUIManager>();
           // Name reads the address's DisplayName, not the Name used for the display name in the
           // constructor.
           var groupPage = new GroupInfoPageViewModel(Id, Name);
           await uiManager.ShowPageAsync<IGroupInfoPageViewModel>(groupPage);
           // Data loading starts only after ShowPageAsync has completed.
           await groupPage.InitDatasAsync();
         }
    }
}
