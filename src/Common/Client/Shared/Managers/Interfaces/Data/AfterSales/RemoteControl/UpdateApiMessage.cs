/*
 * Message in which the server tells the client about RootA API information. It holds the API info,
 * a failure flag and a detail text, all set once through either constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.RemoteControl {
    /// <summary>
    /// 服务器通知客户端更新API。
    /// </summary>
    [Serializable]
    public class UpdateApiMessage : RmControlMessage
    {
        /// <summary>
        /// 接口信息。
        /// </summary>
        /// <value>The proxy API.</value>
        public ApiInfo RootaApiInfo { get; }

        /// <summary>
        /// 获取一个值，表示获取服务器接口是否成功。
        /// </summary>
        /// <value><c>true</c> if failed; otherwise, <c>false</c>.</value>
        public bool Failed { get; }

        /// <summary>
        /// 获取一个值，表示服务器接口详情。
        /// </summary>
        /// <value>The detail.</value>
        public String Detail { get; }

        public UpdateApiMessage(ApiInfo rootaApiInfo, bool failed, String detail)
        {
            RootaApiInfo = rootaApiInfo;
            Failed = failed;
            Detail = detail;
        }

        /// <summary>
        /// RootaApiInfo is stored as an object value, so its type goes through the formatter's
        /// binder when the message is parsed.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Detail", Detail);
            info.AddValue("Failed", Failed);
            info.AddValue("RootaApiInfo", RootaApiInfo);
        }

        /// <summary>
        /// The keys and types here must match GetObjectData. RootaApiInfo is read back with
        /// GetValue and cast to ApiInfo.
        /// </summary>
        protected UpdateApiMessage(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            Detail = info.GetString("Detail");
            Failed = info.GetBoolean("Failed");
            RootaApiInfo = (ApiInfo)info.GetValue("RootaApiInfo", typeof(ApiInfo));
        }
    }
}
