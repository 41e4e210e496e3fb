/*
 * Sends a scan-to-login request from a phone: the scanned code value, the account id logged in on
 * the phone and extra information, all as strings. The public constructor stores the three values
 * and writes them under UniqueCode, AccountId and AdditionalInformation. The message constructor
 * is private, so Convert is the only way to rebuild an instance from a received message. Convert
 * checks for the ScanLoginTeachingAccountRequest tag and returns null otherwise.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    /// <summary>
    /// 手机扫码登录请求
    /// </summary>
    public class ScanLoginTeachingAccountRequest : ClientRequestMessage
    {
        /// <summary>
        /// 二维码的值
        /// </summary>
        public string UniqueCode { get;}

        /// <summary>
        /// 手机端登录的学生Id
        /// </summary>
        public string AccountId { get; }

        /// <summary>
        /// 附加的信息
        /// </summary>
        public string AdditionalInformation { get; }

        /// <summary>
        /// 手机扫码登录请求
        /// </summary>
        /// <param name="uniqueCode">二维码的值</param>
        /// <param name="accountId">手机端登录的学生Id</param>
        /// <param name="additionalInformation">附加的信息</param>
        public ScanLoginTeachingAccountRequest(string uniqueCode, string accountId, string additionalInformation) : base(TeachingTags.ScanLoginTeachingAccountRequest)
        {
            UniqueCode = uniqueCode;
            AccountId = accountId;
            AdditionalInformation = additionalInformation;
            // All three values go out as plain string elements. AdditionalInformation carries
            // whatever text the caller supplies, and this class does not interpret it.
            AddMessage(TeachingTags.UniqueCode, new StringElement(UniqueCode));
            AddMessage(TeachingTags.AccountId, new StringElement(AccountId));
            AddMessage(TeachingTags.AdditionalInformation, new StringElement(AdditionalInformation));
        }

        #region 反向转换支持.
        /// <summary>
        /// 构造实例.
        /// </summary>
        /// <param name="message">实例支持的通讯消息.</param>
        private ScanLoginTeachingAccountRequest(Message message) : base(message)
        {
            UniqueCode = GetElement<StringElement>(TeachingTags.UniqueCode).Value;
            AccountId = GetElement<StringElement>(TeachingTags.AccountId).Value;
            AdditionalInformation = GetElement<StringElement>(TeachingTags.AdditionalInformation).Value;
        }

        /// <summary>
        /// 不同类型Message的转换.
        /// </summary>
        /// <param name="message">原始Message</param>
        /// <returns>实例</returns>
        public static ScanLoginTeachingAccountRequest Convert(Message message)
        {
            if (message.Tag != TeachingTags.ScanLoginTeachingAccountRequest)
            {
                return null;
            }
            return new ScanLoginTeachingAccountRequest(message);
        }
        #endregion 
    }
}
