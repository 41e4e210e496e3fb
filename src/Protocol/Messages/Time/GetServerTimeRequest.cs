/*
 * Defines the empty request for the server's current time and the success reply that carries that
 * time. The request has no elements, so its tag alone identifies it. The reply stores the time
 * under CurrentServerDateTime, and its reading constructor restores it from there.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Statistics;

namespace Alsaren.miviVel.Protocol.Messages.Time
{
    internal class GetServerTimeRequest : DictionaryMessage
    {
        #region Ctor

        public GetServerTimeRequest()
            : base(TimeTags.GetServerTime)
        {
        }

        /// <summary>
        /// Because this constructor is protected, code outside a subclass can rebuild a request
        /// from a message only through Convert.
        /// </summary>
        protected GetServerTimeRequest(Message message) 
            : base(message)
        {
        }

        public new static GetServerTimeRequest Convert(Message message)
        {
            if (message.Tag != TimeTags.GetServerTime)
            {
                return null;
            }

            return new GetServerTimeRequest(message);
        }

        #endregion
    }

    public class GetServerTimeSuccess : DictionaryMessage
    {
        #region Properties

        public DateTime ServerTime { get; }

        #endregion

        #region Ctor

        public GetServerTimeSuccess(DateTime time)
            : base(TimeTags.GetServerTimeSuccess)
        {
            ServerTime = time;

            AddMessage(TimeTags.CurrentServerDateTime, new DateTimeElement(ServerTime));
        }

        public GetServerTimeSuccess(Message message)
            : base(message)
        {
            ServerTime = GetElement<DateTimeElement>(TimeTags.CurrentServerDateTime).Value;
        }

        public new static GetServerTimeSuccess Convert(Message message)
        {
            // The tag is checked first and null is returned early, so the element is read only
            // from a matching message.
            if (message.Tag != TimeTags.GetServerTimeSuccess)
            {
                return null;
            }

            return new GetServerTimeSuccess(message);
        }

        #endregion
    }
}
