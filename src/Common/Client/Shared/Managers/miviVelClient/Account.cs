/*
 * Sends one account's requests to the server over a shared ClientLeaf connection and converts the
 * replies. The requests fetch account details, change the password, avatar and profile fields, and
 * search assigned terminals, each carrying the stored account id. Initialize must run first: it
 * stores the id and the leaf that every other method sends through, and it subscribes to the
 * leaf's incoming messages. Pushed UserApplicationChangedNotification messages become Feature
 * objects raised through FeatureChanged. Dispose reverses Initialize by unsubscribing and dropping
 * the leaf.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Common;
using Alsaren.miviVel.Protocol.Messages.Client;
using Alsaren.miviVel.Protocol.Messages.Client.Account;
using Alsaren.miviVel.Protocol.Messages.Client.Live;
using Alsaren.miviVel.Protocol.Messages.Client.AddressBook;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient
{
	public class Account : IAccount
	{
		#region Fields

		#endregion

		#region Properties

		/// <summary>
		/// Set only by Initialize and cleared to an empty string by Dispose; every request message
		/// is built with this id.
		/// </summary>
		private string _accountId;
		public string AccountId
		{
			get
			{
				return this._accountId;
			}
		}

		/// <summary>
		/// The connection all calls go through; it is null before Initialize and after Dispose.
		/// </summary>
		private Alsaren.IUS.Common.Network.Leaf.ClientLeaf _clientLeaf;

		#endregion

		#region Events

		/// <summary>
		/// Raised only when the server pushes an application change notification, not when
		/// GetCurrentAccountDetails loads the features.
		/// </summary>
		public event EventHandler<IEnumerable<Feature>> FeatureChanged;

		#endregion

		#region Method
		public void Initialize(string accountId, ClientLeaf clientLeaf)
		{
			this._accountId = accountId;
			this._clientLeaf = clientLeaf;
            // Each Initialize call adds another subscription, so calling it twice on the same leaf
            // makes FeatureChanged fire twice per notification.
            this._clientLeaf.MessageArrived += this.OnMessageArrived;
		}

		public string GetStorageUrl()
		{
			// The helper derives the URL from the leaf, so this class keeps no URL of its own.
			return StorageUrlHelper.GetDefaultStorageServerUrl(this._clientLeaf);
		}

        /// <summary>
        /// 获取当前账户的详细信息
        /// </summary>
        /// <returns></returns>
        public AccountDetail GetCurrentAccountDetails()
		{
			AccountDetail result = null;
            Logger.WriteLineInfo( "Begin to send GetAccountDetailInfoRequest2");
		    // This send is synchronous and blocks the caller until it returns; a null reply leaves
		    // the result null.
		    var recvMessage = this._clientLeaf.Send(new GetAccountDetailInfoRequest2(this._accountId), 10000);

            Logger.WriteLineInfo("End to send GetAccountDetailInfoRequest2");

			if (recvMessage != null)
            {
                // If Convert returns null, the method also returns null, so callers get null both
                // for no reply and for a reply that does not convert.
                var details = NewGetAccountDetailInfoSuccess.Convert(recvMessage);
                if (details != null)
                {
                    // Id comes from the stored account id, not from the reply. Terminals,
                    // organizations and features are copied into lists right away. Organizations
                    // get empty strings for the fields the reply does not supply.
                    result = new AccountDetail
                    {
                        FirstName = details.FirstName,
                        NickName = details.NickName,
                        Name = details.Name,
                        LastName = details.LastName,
                        AvatarImageToken = details.Avatar,

                        SmallAvatar = details.SmallAvatar,
                        Region = details.Region,
                        Phone = details.Phone,
                        Email = details.Email,
                        UserType = details.UserType,
                        GenderType = details.GenderType,
                        Id = this._accountId,
                        Hospital = details.Hospital,
                        Department = details.Department,
                        UserPermission = details.UserPermission,
                        RoleType = details.RoleType,

                        Terminals = details.AssignedTerminals.Select(terminal => new TerminalInfo(terminal.Id, terminal.Description, terminal.TerminalIsOnline,
							terminal.TerminalName, terminal.TerminalModel, terminal.OrganizationId, terminal.OrganizationDescription, terminal.FileToken,terminal.OrganizationName,terminal.CreatorUserId,terminal.SupportLive,terminal.IsRecommendedPoster)
						{
							CameraLiveEnabled = terminal.CameraLiveEnabled,
							TerminalLiveEnabled = terminal.TerminalLiveEnabled,
						}).ToList(),
                        Organizations = details.AssignedOrganizations.Select(organization => new OrganizationInfo(organization.OrganizationId,
							organization.Description, string.Empty, string.Empty, organization.Name,string.Empty)).ToList(),
                        Features = details.AssignedFeatures.Select(application => new Feature(application.ApplicationId, application.ApplicationName)).ToList()
                    };

                    Logger.WriteLineInfo(String.Format("Assigned terminal count:{0}", result.Terminals.Count));
                }
            }

            return result;
		}

		public async Task<ChangePasswordResult> ChangePasswordAsync(string originalPassword, string newPassword)
		{
		    // Replies are tested in order: OK means Success, then a convertible
		    // OriginalPasswordErrorResult means WrongOriginalPassword, and anything else,
		    // including a null reply, falls through to Fail.
		    var messageResult =
		        await
		            this._clientLeaf?.SendAsync(
		                new ChangePasswordRequest(this._accountId, originalPassword, newPassword), 10000);
			if (messageResult != null)
			{
			    var ccr = ResultMessage.Convert(messageResult);
                if (ccr == CCR.OK)
                {
                    return ChangePasswordResult.Success;
                }

			    // This check runs only after the OK test has failed, so a reply that converts to
			    // OK is never read as a password error.
			    var reason = OriginalPasswordErrorResult.Convert(messageResult);
                if (reason != null)
			    {
                    return ChangePasswordResult.WrongOriginalPassword;
			    }
			}

            return ChangePasswordResult.Fail;

		}

		public async Task<bool> ChangeAvatarAsync(byte[] smallHeadImage, string headImage)
		{
		    var messageResult =
		        await
		            this._clientLeaf?.SendAsync(
		                new ChangeHeadImageRequest(this._accountId, smallHeadImage, headImage), 10000);

			// Only an OK result code counts as success; a null reply or any other code returns
			// false.
			if (messageResult != null && ResultMessage.Convert(messageResult) == CCR.OK)
			{
				return true;
			}

			return false;
		}

		public async Task<bool> ChangeAccountInfoAsync(string nickName, GenderType genderType, string region,
			string hospital, string department)
		{
		    var messageResult =
		        await
		            this._clientLeaf?.SendAsync(
		                new UpdateUserInfoRequest(this._accountId, nickName, genderType, region, hospital, department),
		                10000);

			// Same rule as ChangeAvatarAsync: only an OK result code returns true.
			if (messageResult != null && ResultMessage.Convert(messageResult) == CCR.OK)
			{
				return true;
			}

			return false;
		}

		public async Task<IEnumerable<TerminalInfo>> GetAssignedTerminalsAsync(string searchWord)
		{
            Logger.WriteLineDebug("FindTerminalsRequest begin");
			var messageResult =
	            await
	                this._clientLeaf?.SendAsync(new FindTerminalsRequest(this._accountId, searchWord), 10000);
            Logger.WriteLineDebug("FindTerminalsRequest end");

			if (messageResult != null)
			{
				// The Select is not materialized, so TerminalInfo objects are built again each
				// time the caller enumerates the result. Unlike the projection in
				// GetCurrentAccountDetails, this one also passes CreateTime.
				return FindTerminalsResult.Convert( messageResult)?.EntityMessages.Select(m => new TerminalInfo(m.Id, m.Description, m.TerminalIsOnline, m.TerminalName,
						m.TerminalModel, m.OrganizationId, m.OrganizationDescription, m.FileToken,m.OrganizationName,m.CreatorUserId,m.SupportLive,m.CreateTime,m.IsRecommendedPoster)
					{
						TerminalLiveEnabled = m.TerminalLiveEnabled,
						CameraLiveEnabled = m.CameraLiveEnabled,
					});
			}

		    // A null reply gives an empty list rather than null.
		    return new List<TerminalInfo>();
		}

		#endregion

		#region Cleanup
		public void Dispose()
		{
		    this._accountId = string.Empty;
		    if (this._clientLeaf != null)
		    {
		        // Unsubscribing before the leaf is dropped stops OnMessageArrived from raising
		        // FeatureChanged after disposal. The null check lets Dispose run twice, or before
		        // Initialize, without touching a null leaf.
		        this._clientLeaf.MessageArrived -= this.OnMessageArrived;
		    }

		    this._clientLeaf = null;
		}
		#endregion

		#region Event handlers

        private void OnMessageArrived(object sender, Alsaren.IUS.Common.Network.Leaf.MessageArrivedEventArgs e)
        {
            // Every message the leaf receives reaches this handler; a null from Convert marks a
            // message of another type, which is ignored.
            var result = UserApplicationChangedNotification.Convert(e.Message);
            if (result != null)
            {
                // The features are a lazy projection, evaluated only when a handler enumerates
                // them.
                IEnumerable<Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Feature> features = result.ApplicationMessages.Select(x=>new Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Feature(x.ApplicationId,x.ApplicationName));
                this.FeatureChanged?.Invoke(this, features);
            }
        }

		#endregion
	}
}
