/*
 * Defines a statistics query request and its result. The request is identified by a type string
 * and a project string and covers a start and an end time; the result returns a single string.
 * Each class keeps its values as read-only properties, writes them as tagged elements in the
 * writing constructor and reads the same tags back in the reading constructor. Convert parses only
 * a message whose tag matches and otherwise returns null.
 */
using System;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Statistics
{
    public class StatisticsCommonApiRequest : ClientRequestMessage
    {
        #region Properties

        public DateTime StartTime { get; }

        public DateTime EndTime { get; }

        public string StatisticsProject { get; }

        public string StatisticsType { get; }

        #endregion

        #region Ctor
        
        /// <summary>
        /// Each property and its element are set from the same argument, so a sent request and a
        /// parsed request expose equal values.
        /// </summary>
        public StatisticsCommonApiRequest(string statisticsType, string statisticsProject, DateTime startTime, DateTime endTime)
            : base(StatisticsTags.CommonApiRequest)
        {
            StatisticsType = statisticsType;
            StatisticsProject = statisticsProject;
            StartTime = startTime;
            EndTime = endTime;

            AddMessage(StatisticsTags.StatisticsType, new StringElement(statisticsType));
            AddMessage(StatisticsTags.StatisticsProject, new StringElement(statisticsProject));
            AddMessage(StatisticsTags.StartTime, new DateTimeElement(startTime));
            AddMessage(StatisticsTags.EndTime, new DateTimeElement(endTime));
        }

        public StatisticsCommonApiRequest(Message message) 
            : base(message)
        {
            StatisticsType = GetElement<StringElement>(StatisticsTags.StatisticsType).Value;
            StatisticsProject = GetElement<StringElement>(StatisticsTags.StatisticsProject).Value;
            StartTime = GetElement<DateTimeElement>(StatisticsTags.StartTime).Value;
            EndTime = GetElement<DateTimeElement>(StatisticsTags.EndTime).Value;
        }

        /// <summary>
        /// Returns null for a non-matching tag; unlike the upgrade messages, an exception raised
        /// while reading the elements is not caught here.
        /// </summary>
        public new static StatisticsCommonApiRequest Convert(Message message)
        {
            if (message.Tag == StatisticsTags.CommonApiRequest)
            {
                return new StatisticsCommonApiRequest(message);
            }
            return null;
        }

        #endregion
    }

    internal class StatisticsCommonApiResult : DictionaryMessage
    {
        #region Properties

        /// <summary>
        /// The whole outcome travels as one string element under Result, and this message gives it
        /// no further structure.
        /// </summary>
        public string Result { get; }

        #endregion

        #region Ctor

        public StatisticsCommonApiResult(string result) 
            : base(StatisticsTags.CommonApiResult)
        {
            Result = result;

            AddMessage(StatisticsTags.Result, new StringElement(result));
        }

        public StatisticsCommonApiResult(Message message) 
            : base(message)
        {
            Result = GetElement<StringElement>(StatisticsTags.Result).Value;
        }

        /// <summary>
        /// A message with another tag, such as a CommonApiRequest, yields null.
        /// </summary>
        public new static StatisticsCommonApiResult Convert(Message message)
        {
            if (message.Tag == StatisticsTags.CommonApiResult)
            {
                return new StatisticsCommonApiResult(message);
            }
            return null;
        }

        #endregion
    }
}
