/*
 * Defines the time-service tags: TimeTag maps a TimeTagId member to a MessageTag using its integer
 * value and name, and TimeTags builds three static instances once through InitializeTags, leaving
 * them null before that call.
 */
using System;
using System.Collections.Generic;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// 时间相关的消息标签值。
    /// </summary>
    internal class TimeTag : MessageTag
    {
        public TimeTag( TimeTagId id, TransferType type )
            : base( (int)id, id.ToString( ), type )
        {

        }
    }

    /// <summary>
    /// 时间相关的消息标签值。
    /// </summary>
    internal class TimeTags
    {
        #region Fields
        private static bool _initialized = false;
        #endregion Fields

        #region Properties
        /// <summary>
        /// 获取服务器当前时间的标签。
        /// </summary>
        public static MessageTag GetServerTime { get; private set; }

        /// <summary>
        /// 获取服务器当前时间成功的标签。
        /// </summary>
        public static MessageTag GetServerTimeSuccess { get; private set; }

        /// <summary>
        /// 服务器当前时间的标签。
        /// </summary>
        public static MessageTag CurrentServerDateTime { get; private set; }
        #endregion Properties

        /// <summary>
        /// 初始化类内的所有静态变量
        /// </summary>
        internal static void InitializeTags()
        {
            if (!_initialized)
            {
                // The request and success tags are Dictionary containers, while
                // CurrentServerDateTime is the only tag across these classes typed DateTime.
                GetServerTime = new TimeTag( TimeTagId.GetServerTime, TransferType.Dictionary );

                GetServerTimeSuccess = new TimeTag( TimeTagId.GetServerTimeSuccess, TransferType.Dictionary );

                CurrentServerDateTime = new TimeTag( TimeTagId.CurrentServerDateTime, TransferType.DateTime );

                // Set after all three assignments, so a failed construction lets a later call
                // retry.
                _initialized = true;
            }
        }
    }


}
