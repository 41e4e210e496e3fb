/*
 * Carries a progress report: a detail text, a percentage and a status. Its values are set once,
 * either by the public constructor or by the deserialization constructor.
 */
using System;
using System.Runtime.Serialization;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Enum;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.RemoteControl {
    /// <summary>
    /// 终端进度消息。
    /// </summary>
    [Serializable]
    public class RmProgressMessage: RmControlMessage
    {
        /// <summary>
        /// 详细说明
        /// </summary>
        public String Detail { get; }

        /// <summary>
        /// 当前进度内已完成的百分比
        /// </summary>
        /// <value>The percent.</value>
        public int Percent { get; }

        /// <summary>
        /// 进度类型
        /// </summary>
        public RmProgressStatusEnum Status { get; }

        /// <summary>
        /// Percent is stored as given with no range check. The base constructor has already filled
        /// in the default sender fields.
        /// </summary>
        public RmProgressMessage(String detail, int percent, RmProgressStatusEnum status)
        {
            Detail = detail;
            Percent = percent;
            Status = status;
        }

        /// <summary>
        /// The base data is written first, then the three values under keys that the protected
        /// constructor reads back.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Detail", Detail);
            info.AddValue("Percent", Percent);
            // Status is written as its underlying int and cast back on read. Any int value is
            // restored, even one that is not a defined enum member.
            info.AddValue("Status", (int)Status);
        }

        protected RmProgressMessage(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            Detail = info.GetString("Detail");
            Percent = info.GetInt32("Percent");
            Status = (RmProgressStatusEnum)info.GetInt32("Status");
        }
    }
}
