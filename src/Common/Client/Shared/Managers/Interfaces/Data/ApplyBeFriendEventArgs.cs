/*
 * Immutable event arguments for an incoming friend request. They hold the request ID that the
 * server confirms when the result is reported, the sender's ID, name and small avatar, and the
 * request message.
 */
using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// 申请好友事件参数
    /// </summary>
    public class ApplyBeFriendEventArgs : EventArgs
    {
        /// <summary>
        /// 申请ID，用于反馈结果时供服务器确认
        /// </summary>
        public string AppllyId { get; }

        /// <summary>
        /// 发送者ID
        /// </summary>
        public string SenderId { get; }

        /// <summary>
        /// 发送者名称
        /// </summary>
        public string SenderName { get; }

        /// <summary>
        /// 发送者小头像
        /// </summary>
        public byte[] SenderSmallAvatar { get; }

        /// <summary>
        /// 申请消息
        /// </summary>
        public string ApplyMessage { get; }

        public ApplyBeFriendEventArgs(string appllyId, string senderId, string senderName, byte[] senderSmallAvatar,
            string applyMessage)
        {
            SenderId = senderId;
            SenderName = senderName;
            ApplyMessage = applyMessage;
            AppllyId = appllyId;
            // A null avatar becomes an empty array, so handlers can read Length or copy the bytes
            // without a null check.
            SenderSmallAvatar = senderSmallAvatar ?? new byte[0];
        }
    }
}
