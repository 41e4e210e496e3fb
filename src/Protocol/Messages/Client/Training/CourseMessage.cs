/*
 * Describes one course for transfer: ID, name, information, price, state, start time, duration,
 * deadline, apply state, teacher, conversation, poster, enrolled student IDs, creation time,
 * teacher state, early-start flag, terminal data source and a list of live channels. The public
 * constructor copies every value into properties and adds each as a tagged element under the
 * CourseMessage tag, ending with an empty channels list that AddChannel fills afterwards. Convert
 * checks the tag, and the private constructor reads the elements back, keeping the received
 * channels list so that ChannelDatas can convert it on each read. Most properties have setters,
 * but the elements are written once, so later property changes do not reach the message's
 * elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    /// <summary>
    /// 描述课程.
    /// </summary>
    class CourseMessage : DictionaryMessage
    {
        /// <summary>生成CourseMessage时所用的课程通道信息集合</summary>
        private readonly ListElement _channels;

        /// <summary>
        /// 获取课程ID。
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 获取课程名称。
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// 获取课程简介。
        /// </summary>
        public string Information { get; set; }

        /// <summary>
        /// 获取课程学时。
        /// </summary>
        public float Price { get; set; }

        /// <summary>
        /// 获取课程状态。
        /// </summary>
        public CourseState State { get; set; }

        /// <summary>
        /// 获取课程开始时间。
        /// </summary>
        public DateTime StarTime { get; set; }

        /// <summary>
        /// 获取课程时长。
        /// </summary>
        public int Duration { get; set; }

        /// <summary>
        /// 获取报名截止时间。
        /// </summary>
        public DateTime Deadline { get; set; }

        /// <summary>
        /// 学生的报名状态。
        /// </summary>
        public ApplyState ApplyState { get; set; }

        /// <summary>
        /// 获取课程表示的教师消息对象。
        /// </summary>
        public TeacherMessage TeacherMessage { get; set; }

        /// <summary>
        /// 聊天窗口ID。
        /// </summary>
        public string ConversationId { get; set; }

        /// <summary>
        /// 课程海报。
        /// </summary>
        public string Poster { get; set; }

        /// <summary>
        /// 报名课程的学生ID集合。
        /// </summary>
        public IEnumerable<string> StudentIds { get; set; }

        /// <summary>
        /// 获取课程的创建时间。
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 获取课程通道数据。
        /// </summary>
        public IEnumerable<ChannelMessage> ChannelDatas
        {
            // Each read converts every entry of the channels list anew and returns a fresh List,
            // so edits to the returned list are not kept. An entry whose tag is not ChannelMessage
            // comes through as null, because ChannelMessage.Convert returns null for it.
            get { return new List<ChannelMessage>(_channels.Value.Select(ChannelMessage.Convert).ToList()); }
        }

        /// <summary>
        /// 获取或设置老师状态。
        /// </summary>
        public TeacherState TeacherState { get; set; }

        /// <summary>
        /// 获取或设置课程提前开启状态，默认为假。
        /// </summary>
        public bool StartInAdvance { get; set; }

        /// <summary>
        /// 终端直播数据源
        /// </summary>
        public LiveDataSourceType LiveDataSourceType { get; }

        /// <summary>
        /// 终端直播数据源ID
        /// </summary>
        public string TerminalId { get; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="information"></param>
        /// <param name="price"></param>
        /// <param name="state"></param>
        /// <param name="startTime"></param>
        /// <param name="duration"></param>
        /// <param name="deadline"></param>
        /// <param name="applyState"></param>
        /// <param name="liveDataSourceType"></param>
        /// <param name="terminalId"></param>
        /// <param name="teacherMessage"></param>
        /// <param name="conversationId"></param>
        /// <param name="poster"></param>
        /// <param name="studentIds"></param>
        /// <param name="createTime"></param>
        /// <param name="teacherState"></param>
        /// <param name="startInAdvance"></param>
        public CourseMessage(string id, string name, string information, float price, int state, DateTime startTime, int duration,
            DateTime deadline, int applyState, LiveDataSourceType liveDataSourceType, string terminalId,
            TeacherMessage teacherMessage, string conversationId, string poster, IEnumerable<string> studentIds, DateTime createTime, TeacherState teacherState = TeacherState.NotEnter, bool startInAdvance = false)
            : base(TrainingTags.CourseMessage)
        {
            Id = id;
            Name = name;
            Information = information;
            Price = price;
            // state arrives as an int and is cast for the property. The cast accepts any number,
            // so a value outside CourseState's members is stored unchanged.
            State = (CourseState)state;
            StarTime = startTime;
            Duration = duration;
            Deadline = deadline;
            // applyState is handled the same way as state: cast to ApplyState for the property,
            // while the raw int is what gets written below.
            ApplyState = (ApplyState)applyState;
            this.TeacherMessage = teacherMessage;
            ConversationId = conversationId;
            Poster = poster;
            StudentIds = studentIds;
            CreateTime = createTime;
            TeacherState = teacherState;
            StartInAdvance = startInAdvance;
            LiveDataSourceType = liveDataSourceType;
            // A null terminalId becomes an empty string, so the TerminalId property and its
            // element always hold a string.
            TerminalId = terminalId ?? string.Empty;

            AddMessage(TrainingTags.Id, new StringElement(Id));
            AddMessage(TrainingTags.Name, new StringElement(Name));
            AddMessage(TrainingTags.Information, new StringElement(Information));
            AddMessage(TrainingTags.Price, new FloatElement(Price));
            // The raw int parameter is written rather than the State property. They carry the same
            // number because the enum cast does not change it.
            AddMessage(TrainingTags.State, new IntegerElement(state));
            AddMessage(TrainingTags.StarTime, new DateTimeElement(StarTime));
            AddMessage(TrainingTags.Duration, new IntegerElement(Duration));
            AddMessage(TrainingTags.Deadline, new DateTimeElement(Deadline));
            AddMessage(TrainingTags.ApplyState, new IntegerElement(applyState));
            // The teacher message is nested as a whole message rather than wrapped in an element.
            // The parsing constructor finds it with GetMessage under the TeacherMessage tag.
            AddMessage(this.TeacherMessage);
            AddMessage(TrainingTags.ConversationId, new StringElement(ConversationId));
            AddMessage(TrainingTags.Poster, new StringElement(Poster));
            AddMessage(TrainingTags.TeacherState, new IntegerElement((int)TeacherState));
            AddMessage(TrainingTags.StartInAdvance, new BoolElement(StartInAdvance));
            AddMessage(TrainingTags.LiveDataSourceType, new IntegerElement((int)LiveDataSourceType));
            AddMessage(TrainingTags.TerminalId, new StringElement(TerminalId));
            var studentIdList = new ListElement();
            // StudentIds is enumerated here, so a lazily built sequence is evaluated at this point
            // and a null collection throws. An empty collection writes an empty list.
            foreach (var studentId in StudentIds)
            {
                // Every ID is added under the same StudentId tag, so duplicates and order are
                // kept. For example, ids "a", "a", "b" give a list of three entries in that order.
                studentIdList.AddMessage(TrainingTags.StudentId, new StringElement(studentId));
            }
            AddMessage(TrainingTags.StudentIds, studentIdList);
            // The createTime parameter is written; it equals the CreateTime property at this
            // point.
            AddMessage(TrainingTags.CreateTime, new DateTimeElement(createTime));

            // The channel list starts empty and is held in _channels. AddChannel appends to this
            // same instance, the one passed to AddMessage on the next line.
            _channels = new ListElement();
            AddMessage(TrainingTags.Channels, _channels);
        }
        
        /// <summary>
        /// 在课程消息中添加一个直播通道数据。
        /// </summary>
        public void AddChannel(ChannelMessage channelMessage)
        {
            // Channels are appended in call order. Nothing here checks for a null channel or a
            // duplicate.
            _channels.AddMessage(channelMessage);
        }
        
        /// <summary>
        /// 根据给定的Message对象生成一个CourseMessage对象。
        /// </summary>
        /// <param name="message"></param>
        private CourseMessage(Message message)
            : base(message)
        {
            // Each field is read back by its tag. The reading order differs from the writing
            // order, which is harmless because lookups go by tag.
            Id = GetElement<StringElement>(TrainingTags.Id).Value;
            Name = GetElement<StringElement>(TrainingTags.Name).Value;
            Information = GetElement<StringElement>(TrainingTags.Information).Value;
            Price = GetElement<FloatElement>(TrainingTags.Price).Value;

            State = (CourseState) GetElement<IntegerElement>(TrainingTags.State).Value;

            StarTime = GetElement<DateTimeElement>(TrainingTags.StarTime).Value;
            Duration = GetElement<IntegerElement>(TrainingTags.Duration).Value;
            Deadline = GetElement<DateTimeElement>(TrainingTags.Deadline).Value;
            ApplyState = (ApplyState)GetElement<IntegerElement>(TrainingTags.ApplyState).Value;
            // The nested teacher message is fetched whole and handed to TeacherMessage.Convert.
            TeacherMessage = TeacherMessage.Convert(GetMessage(TrainingTags.TeacherMessage));
            ConversationId = GetElement<StringElement>(TrainingTags.ConversationId).Value;
            Poster = GetElement<StringElement>(TrainingTags.Poster).Value;
            TeacherState = (TeacherState)GetElement<IntegerElement>(TrainingTags.TeacherState).Value;
            StartInAdvance = GetElement<BoolElement>(TrainingTags.StartInAdvance).Value;
            
            // Each list entry's element is cast to StringElement without checking its StudentId
            // tag, and the result is stored as an array. For example, a list of two entries gives
            // a two-element string array.
            StudentIds = GetElement<ListElement>(TrainingTags.StudentIds).Value.Select(x => ((StringElement) x.Element).Value).ToArray();
            
            CreateTime = GetElement<DateTimeElement>(TrainingTags.CreateTime).Value;

            // The received channels list is kept as it is rather than converted here. ChannelDatas
            // converts it on demand, and AddChannel on a parsed instance appends to this received
            // list.
            _channels = GetElement<ListElement>(TrainingTags.Channels);
            // LiveDataSourceType and TerminalId are read last, but by tag, so their position in
            // the message does not matter. The empty-string substitution used in the public
            // constructor does not apply here.
            LiveDataSourceType = (LiveDataSourceType) GetElement<IntegerElement>(TrainingTags.LiveDataSourceType).Value;
            TerminalId = GetElement<StringElement>(TrainingTags.TerminalId).Value;
        }
        
        /// <summary>
        /// 转换器，用于从一个Message对象得到一个CourseMessage对象。
        /// </summary>
        /// <param name="message">用于描述CourseMessage的Message对象。</param>
        /// <returns>如果解析成功，则返回一个CourseMessage对象，否则，返回null。</returns>
        public static CourseMessage Convert(Message message)
        {
            // Any other tag returns null without reading any element.
            if (message.Tag != TrainingTags.CourseMessage)
                return null;
            return new CourseMessage(message);
        }
    }
}
