/*
 * Defines the protocol's message tags. Each tag subclass turns a member of its own id enumeration
 * into a MessageTag by passing three things to the base constructor: the enum's integer value, the
 * member's name from ToString, and a TransferType. Each registry class holds one static property
 * per tag, and only its own InitializeTags can assign those properties. That method fills every
 * property in one guarded block and then sets a private static flag, so later calls return without
 * creating new objects. Until it has run, the properties hold null. Each registry is initialized
 * on its own, and none of them calls another.
 */
namespace Alsaren.miviVel.Protocol 
{
	using Alsaren.IUS.Common.Transfer;
	/// <summary>
	/// Holds the chat tags as static properties with private setters, so only InitializeTags below
	/// assigns them. Each one is built as a ChatTag from a ChatTagId member, with the TransferType
	/// its value uses. Reading any property before InitializeTags has run gives null.
	/// </summary>
	class ChatTags 
	{
		/// <summary>
		/// Set only at the end of InitializeTags, after every property has been assigned. While it
		/// is false, each call to InitializeTags builds every tag again from the start.
		/// </summary>
		private static bool _initialized;
		/// <summary>
		/// 会话表Id。
		/// </summary>
		public static MessageTag TableId { get; private set; }
		/// <summary>
		/// 会话名称
		/// </summary>
		public static MessageTag TableName { get; private set; }
		/// <summary>
		/// 会话消息Id。
		/// </summary>
		public static MessageTag MessageId { get; private set; }
		/// <summary>
		/// 会话消息的发送人Id。
		/// </summary>
		public static MessageTag SenderId { get; private set; }
		/// <summary>
		/// 会话消息的接收者Id，若会话消息并非单对单的会话消息，则此值无效。
		/// </summary>
		public static MessageTag ReceiverId { get; private set; }
		/// <summary>
		/// 会话消息的发送时间。
		/// </summary>
		public static MessageTag MessageTime { get; private set; }
		/// <summary>
		/// 会话消息的关键内容。此值将根据不同会话消息的类型进而不尽相同。
		/// </summary>
		public static MessageTag MessageContent { get; private set; }
		/// <summary>
		/// 会话创建者Id
		/// </summary>
		public static MessageTag TableCreatorId { get; private set; }
		/// <summary>
		/// 会话表管理者；
		/// 会话表管理者Id
		/// </summary>
		public static MessageTag TableMasterId { get; private set; }
		/// <summary>
		/// 会话成员Id列表标签。
		/// </summary>
		public static MessageTag ChatMemberIds { get; private set; }

		/// <summary>
		/// 会话成员列表。
		/// </summary>
		public static MessageTag ChatMembers { get; private set; }
		/// <summary>
		/// 会话成员。
		/// </summary>
		public static MessageTag ChatMember { get; private set; }
		/// <summary>
		/// 会话成员Id。
		/// </summary>
		public static MessageTag ChatMemberId { get; private set; }
		/// <summary>
		/// 会话成员名称。
		/// <remarks>
		///	这个值是由会话创建者自行取的;
		///	若会话创建者对会话的成员名称进行了修改并暂未确认，那么另一方取到的会话成员名称实际上是老的名称，
		///	因为新的名称可能未提交或提交失败。
		/// </remarks>
		/// </summary>
		public static MessageTag ChatMemberName { get; private set; }

		/// <summary>
		/// 收到会话消息通知
		/// </summary>
		public static MessageTag ReceiveMessageNotification { get; private set; }
		/// <summary>
		/// 发送会话消息。
		/// <remarks>
		///	会话消息。
		///	若会话消息的接收者为单个用户，则协议中的消息解析时以以下格式定义，否则将以append的形式存在{@link ChatTags#MessageContent}值中
		/// Message structure:
		///	&lt;Dictionary&gt;
		///		&lt;MessageId&gt;
		///			&lt;String FullName="Alsaren.miviVel.Protocol.ChatTags.MessageId"&gt;
		///				&lt;Value Encoding="Base64"&gt;AAE=&lt;/Value&gt;
		///			&lt;/String&gt;
		///		&lt;/MessageId&gt;
		///		&lt;MessageTime&gt;
		///			&lt;DateTime FullName="Alsaren.miviVel.Protocol.ChatTags.MessageTime"&gt;
		///				&lt;Value&gt;2011-09-05T20:20:00-06:00&lt;/Value&gt;
		///			&lt;/DateTime&gt;
		///		&lt;/MessageTime&gt;
		///		&lt;SenderId&gt;
		///			&lt;String FullName="Alsaren.miviVel.Protocol.ChatTags.SenderId"&gt;
		///				&lt;Value&gt;S6&lt;/Value&gt;
		///			&lt;/String&gt;
		///		&lt;/SenderId&gt;
		///		&lt;ReceiverId&gt;
		///			&lt;String FullName="Alsaren.miviVel.Protocol.ChatTags.ReceiverId"&gt;
		///				&lt;Value&gt;ON201106150012&lt;/Value&gt;
		///			&lt;/String&gt;
		///		&lt;/ReceiverId&gt;
		///		&lt;MessageContent&gt;
		///			&lt;String FullName="Alsaren.miviVel.Protocol.ChatTags.MessageContent"&gt;
		///				&lt;Value Encoding="Base64"&gt;aGVsbG8=&lt;/Value&gt;
		///			&lt;/String&gt;
		///		&lt;/MessageContent&gt;
		///	&lt;/Dictionary&gt;
		///</remarks>
		/// </summary>
		public static MessageTag SendMessage { get; private set; }
		/// <summary>
		/// 发送会话消息结果
		/// </summary>
		public static MessageTag SendMessageResult { get; private set; }


		/// <summary>
		/// 创建会话表。
		/// </summary>
		public static MessageTag CreateChatTable { get; private set; }
		/// <summary>
		/// 创建会话表结果。
		/// </summary>
		public static MessageTag CreateChatTableResult { get; private set; }
		/// <summary>
		/// 获取会话表。
		/// </summary>
		public static MessageTag GetChatTable { get; private set; }
		/// <summary>
		/// 获取会话表结果
		/// </summary>
		public static MessageTag GetChatTableResult { get; private set; }
		/// <summary>
		/// 获取会话表成员
		/// </summary>
		public static MessageTag GetChatTableMembers { get; private set; }
		/// <summary>
		/// 获取会话表成员结果
		/// </summary>
		public static MessageTag GetChatTableMembersResult { get; private set; }
		/// <summary>
		/// 有会话成员加入会话表通知
		/// </summary>
		public static MessageTag JoinChatTableNotification { get; private set; }
		/// <summary>
		/// 添加会话表成员通知
		/// </summary>
		public static MessageTag AddedTableMemberNotification { get; private set; }
		/// <summary>
		/// 移除会话表成员通知 
		/// </summary>
		public static MessageTag RemovedTableMemberNotification { get; private set; }
		/// <summary>
		/// 会话表名称改变通知
		/// </summary>
		public static MessageTag ChatTableNameChangedNotification { get; private set; }
		//形如：&lt;Dictionary&gt;
		//        &lt;ChatTableId&gt;
		//                &lt;String FullName="Alsaren.miviVel.Protocol.ChatTags.ChatTableId"&gt;
		//		&lt;Value&gt;TB201109061102230B43534F33081E1B7C54CFE9F3BE3612&lt;/Value&gt;
		//		&lt;/String&gt;
		//	&lt;/ChatTableId&gt;
		//	&lt;ChatTableName&gt;
		//		&lt;String FullName="Alsaren.miviVel.Protocol.ChatTags.ChatTableName"&gt;
		//			&lt;Value Encoding="Base64"&gt;6YKj&lt;/Value&gt;
		//		&lt;/String&gt;
		//	&lt;/ChatTableName&gt;
		//&lt;/Dictionary&gt;
		/// <summary>
		/// 会话标识
		/// </summary>
		public static MessageTag ChatTableId { get; private set; }
		/// <summary>
		/// 会话名称
		/// </summary>
		public static MessageTag ChatTableName { get; private set; }

		/// <summary>
		/// 载入离线消息
		/// </summary>
		public static MessageTag LoadFailedMessages { get; private set; }
		/// <summary>
		/// 表示失败消息单元；
		/// chatTagId形式：
		///	&lt;Dictionary&gt;
		///		&lt;MessageId&gt;
		///			&lt;String FullName="Alsaren.miviVel.Protocol.ChatTags.MessageId"&gt;
		///				&lt;Value Encoding="Base64"&gt;AAE=&lt;/Value&gt;
		///			&lt;/String&gt;
		///		&lt;/MessageId&gt;
		///		&lt;ReceiverId&gt;
		///			&lt;String FullName="Alsaren.miviVel.Protocol.ChatTags.ReceiverId"&gt;
		///				&lt;Value&gt;ON201106150012&lt;/Value&gt;
		///			&lt;/String&gt;
		///		&lt;/ReceiverId&gt;
		///	&lt;/Dictionary&gt;
		/// </summary>
		public static MessageTag FailedMessage { get; private set; }
		/// <summary>
		/// 表示失败会话消息单元列表：
		///	&lt;List FullName="Alsaren.miviVel.Protocol.ChatTags.FailedMessages"&gt;
		///		消息
		///		&lt;Values Encoding="Base64"&gt;
		///			FailedMessageBase64 //消息列表1
		///		&lt;/Values&gt;
		///	&lt;/List&gt;
		/// </summary>
		public static MessageTag FailedMessages { get; private set; }
		/// <summary>
		/// 载入离线消息请求应答
		/// </summary>
		public static MessageTag LoadFailedMessagesResult { get; private set; }


		/// <summary>
		/// 获取图片存储服务器TAG
		/// </summary>
		public static MessageTag GetStorageServer { get; private set; }
		/// <summary>
		/// 获取图片存储服务器返回应答TAG
		/// </summary>
		public static MessageTag GetStorageServerResult { get; private set; }
		/// <summary>
		/// 图片存储服务器URL.
		/// </summary>
		public static MessageTag StorageServerUrl { get; private set; }
		/// <summary>
		/// 清除离线消息请求TAG
		/// </summary>
		public static MessageTag ClearFailedMessagesRequest { get; private set; }

		/// <summary>
		/// 会话消息ID列表【"MessageIds"】
		/// </summary>
		public static MessageTag MessageIds { get; private set; }

		/// <summary>
		/// 验证会话消息
		/// </summary>
		public static MessageTag ValidationChatTables { get; private set; }

		/// <summary>
		/// 验证会话消息请求返回
		/// </summary>
		public static MessageTag ValidationChatTablesResult { get; private set; }

		/// <summary>
		/// 标记此消息是否是群聊消息：IsGroup
		/// </summary>
		public static MessageTag IsGroup { get; private set; }

		/// <summary>
		/// 验证非好友信息返回(" UsersIsNotFriendsResult")
		/// </summary>
		public static MessageTag UsersIsNotFriendsResult { get; private set; }

		/// <summary>
		/// 聊天成员昵称【ChatMemberNickName("ChatMemberNickName")】
		/// </summary>
		public static MessageTag ChatMemberNickName { get; private set; }

		/// <summary>
		/// 标记群聊的发起方索引(SessionSource("SessionSource"))
		/// </summary>
		public static MessageTag SessionSource { get; private set; }

		/// <summary>
		/// 会话成员小头像(SmallAvatar("SmallAvatar"))
		/// </summary>
		public static MessageTag SmallAvatar { get; private set; }

		/// <summary>
		///是否是课程群
		/// </summary>
		public static MessageTag IsCourse { get; private set; }

		/// <summary>
		/// 会话Ids
		/// {"ChatTableIds"}
		/// </summary>
		public static MessageTag ChatTableIds { get; private set; }

		/// <summary>
		/// 获取会话
		/// </summary>
		public static MessageTag GetChatTableByIdsRequest { get; private set; }

		/// <summary>
		/// 获取聊天会话返回结果
		/// </summary>
		public static MessageTag GetChatTableByIdsResult { get; private set; }

		/// <summary>
		/// 会话表消息类型标签：ChatTableMessage
		/// </summary>
		public static MessageTag ChatTableMessage { get; private set; }

		/// <summary>
		/// Built as a List tag in InitializeTags, so its value is a collection rather than a single
		/// value. ChatTableIds, ChatMemberIds, ChatMembers, FailedMessages and MessageIds are List
		/// tags in the same way.
		/// </summary>
		public static MessageTag ChatTables { get; private set; }

		/// <summary>
		/// 禁言相关。
		/// </summary>
		public static MessageTag ChangeTableMemberSpeakingState { get; private set; }
		/// <summary>
		/// Integer tag, unlike IsAllNoSpeaking below, which is Bool, so it can carry more than two
		/// distinct values. ChangeTableMemberSpeakingState above is built as a Dictionary tag.
		/// </summary>
		public static MessageTag SpeakingState { get; private set; }
		/// <summary>
		/// One of the three Bool tags in ChatTags, together with IsGroup and IsCourse.
		/// </summary>
		public static MessageTag IsAllNoSpeaking { get; private set; }
		/// <summary>
		/// Creates the ChatTag for each property in one pass. Because it checks _initialized first,
		/// repeated calls keep the first set of objects, so any reference a caller took from these
		/// properties stays the same instance the property returns later. Callers must run it
		/// before reading any property of this class.
		/// </summary>
		internal static void InitializeTags()
		{
			// Guard that makes the method do nothing after a full run. The flag is written last,
			// so a run that throws partway leaves it false. The next call then recreates every
			// tag, including those already assigned in the failed run.
			if (!_initialized) 
			{
				// Message-level tags (requests, results and notifications) are Dictionary tags.
				// The SendMessage sample shows why: MessageId, MessageTime, SenderId, ReceiverId
				// and MessageContent all sit inside one Dictionary element.
				ReceiveMessageNotification = new ChatTag(ChatTagId.ReceiveMessageNotification,
				                                         TransferType.Dictionary);
				SendMessage = new ChatTag(ChatTagId.SendMessage, TransferType.Dictionary);
				SendMessageResult = new ChatTag(ChatTagId.SendMessageResult, TransferType.Dictionary);
				// Single field values such as ids and names are String tags. These match the
				// String elements the SendMessage sample uses for MessageId, SenderId and
				// ReceiverId.
				TableId = new ChatTag(ChatTagId.TableId, TransferType.String);
				TableName = new ChatTag(ChatTagId.TableName, TransferType.String);
				MessageId = new ChatTag(ChatTagId.MessageId, TransferType.String);
				SenderId = new ChatTag(ChatTagId.SenderId, TransferType.String);
				ReceiverId = new ChatTag(ChatTagId.ReceiverId, TransferType.String);
				// The only DateTime tag in ChatTags, matching the DateTime element for MessageTime
				// in the SendMessage sample.
				MessageTime = new ChatTag(ChatTagId.MessageTime, TransferType.DateTime);
				// String tag, even though the SendMessage sample writes its value with a Base64
				// encoding attribute. The tag's TransferType is String regardless of how the value
				// text is encoded.
				MessageContent = new ChatTag(ChatTagId.MessageContent, TransferType.String);
				TableCreatorId = new ChatTag(ChatTagId.TableCreatorId, TransferType.String);
				TableMasterId = new ChatTag(ChatTagId.TableMasterId, TransferType.String);
				// ChatMemberIds and ChatMembers are List tags. ChatMember on the next line is a
				// Dictionary, and ChatMemberId and ChatMemberName are String tags.
				ChatMemberIds = new ChatTag(ChatTagId.ChatMemberIds, TransferType.List);
				ChatMembers = new ChatTag(ChatTagId.ChatMembers, TransferType.List);
				ChatMember = new ChatTag(ChatTagId.ChatMember, TransferType.Dictionary);
				ChatMemberId = new ChatTag(ChatTagId.ChatMemberId, TransferType.String);
				ChatMemberName = new ChatTag(ChatTagId.ChatMemberName, TransferType.String);
				// Create, get and get-members each come as a request tag plus a matching Result
				// tag, and all of them are Dictionary tags.
				CreateChatTable = new ChatTag(ChatTagId.CreateChatTable, TransferType.Dictionary);
				CreateChatTableResult = new ChatTag(ChatTagId.CreateChatTableResult,
				                                    TransferType.Dictionary);
				GetChatTable = new ChatTag(ChatTagId.GetChatTable, TransferType.Dictionary);
				GetChatTableResult = new ChatTag(ChatTagId.GetChatTableResult,
				                                 TransferType.Dictionary);
				GetChatTableMembers = new ChatTag(ChatTagId.GetChatTableMembers, TransferType.Dictionary);
				GetChatTableMembersResult = new ChatTag(ChatTagId.GetChatTableMembersResult,
				                                        TransferType.Dictionary);
				JoinChatTableNotification = new ChatTag(ChatTagId.JoinChatTableNotification,
				                                        TransferType.Dictionary);
				// The property is named AddedTableMemberNotification, but it is built from
				// ChatTagId.AddTableMemberNotification. RemovedTableMemberNotification below is
				// likewise built from RemoveTableMemberNotification, so trace these two by their
				// enum members rather than their property names.
				AddedTableMemberNotification = new ChatTag(ChatTagId.AddTableMemberNotification,
				                                           TransferType.Dictionary);
				RemovedTableMemberNotification = new ChatTag(ChatTagId.RemoveTableMemberNotification,
				                                             TransferType.Dictionary);
				LoadFailedMessages = new ChatTag(ChatTagId.LoadFailedMessages,
				                                 TransferType.Dictionary);
				// FailedMessage is the Dictionary for one failed message, and FailedMessages is
				// the List of them, as the samples on their properties show. LoadFailedMessages
				// and LoadFailedMessagesResult around them stay Dictionary tags.
				FailedMessage = new ChatTag(ChatTagId.FailedMessage, TransferType.Dictionary);
				FailedMessages = new ChatTag(ChatTagId.FailedMessages, TransferType.List);
				LoadFailedMessagesResult = new ChatTag(ChatTagId.LoadFailedMessagesResult,
				                                       TransferType.Dictionary);
				GetStorageServer = new ChatTag(ChatTagId.GetStorageServer, TransferType.Dictionary);
				GetStorageServerResult = new ChatTag(ChatTagId.GetStorageServerResult,
				                                     TransferType.Dictionary);
				// StorageServerUrl is a String value tag. GetStorageServer and
				// GetStorageServerResult above are Dictionary tags.
				StorageServerUrl = new ChatTag(ChatTagId.StorageServerUrl, TransferType.String);
				ChatTableNameChangedNotification = new ChatTag(ChatTagId.ChatTableNameChangedNotification,
				                                               TransferType.Dictionary);
				// ChatTableId and ChatTableName are separate tags from TableId and TableName, each
				// built from its own ChatTagId member, even though all four are String tags. The
				// sample above ChatTableId uses the ChatTable pair inside a Dictionary.
				ChatTableId = new ChatTag(ChatTagId.ChatTableId, TransferType.String);
				ChatTableName = new ChatTag(ChatTagId.ChatTableName, TransferType.String);
				ClearFailedMessagesRequest = new ChatTag(ChatTagId.ClearFailedMessagesRequest,
				                                         TransferType.Dictionary);
				// List tag for several message ids. It is distinct from the String MessageId tag,
				// which carries one id.
				MessageIds = new ChatTag(ChatTagId.MessageIds, TransferType.List);
				ValidationChatTables = new ChatTag(ChatTagId.ValidationChatTables,
				                                   TransferType.Dictionary);
				ValidationChatTablesResult = new ChatTag(ChatTagId.ValidationChatTablesResult,
				                                         TransferType.Dictionary);
				// From here on the tags also use the Bool, Integer and Binary kinds: Bool for
				// IsGroup and IsCourse, Integer for SessionSource, and Binary for SmallAvatar.
				IsGroup = new ChatTag (ChatTagId.IsGroup, TransferType.Bool);
				UsersIsNotFriendsResult = new ChatTag (ChatTagId.UsersIsNotFriendsResult, TransferType.Dictionary);
				ChatMemberNickName = new ChatTag (ChatTagId.ChatMemberNickName, TransferType.String);
				SessionSource = new ChatTag (ChatTagId.SessionSource, TransferType.Integer);
				// The only Binary tag in ChatTags.
				SmallAvatar = new ChatTag (ChatTagId.SmallAvatar, TransferType.Binary);
				IsCourse = new ChatTag (ChatTagId.IsCourse, TransferType.Bool);
				ChatTableIds = new ChatTag (ChatTagId.ChatTableIds, TransferType.List);
				// The request and result for fetching tables by id are Dictionary tags. The ids go
				// in ChatTableIds, and the tables can be listed under ChatTables, both of which
				// are List tags.
				GetChatTableByIdsRequest = new ChatTag (ChatTagId.GetChatTableByIdsRequest, TransferType.Dictionary);
				GetChatTableByIdsResult = new ChatTag (ChatTagId.GetChatTableByIdsResult, TransferType.Dictionary);
				ChatTableMessage = new ChatTag (ChatTagId.ChatTableMessage, TransferType.Dictionary);
				ChatTables = new ChatTag (ChatTagId.ChatTables, TransferType.List);
				ChangeTableMemberSpeakingState = new ChatTag (ChatTagId.ChangeTableMemberSpeakingState, TransferType.Dictionary);
				SpeakingState = new ChatTag (ChatTagId.SpeakingState, TransferType.Integer);
				IsAllNoSpeaking = new ChatTag (ChatTagId.IsAllNoSpeaking , TransferType.Bool);
				// Written only after every assignment above has returned. A new tag added to this
				// class must be assigned before this line; otherwise a completed run never sets it
				// and its property stays null.
				_initialized = true;
			}
		}
	}

    /// <summary>
    /// Tag type for the command-log tags, built from a CommandWriteLogTagsId member and a
    /// TransferType.
    /// </summary>
    class CommandWriteLogTag : MessageTag
    {
        /// <summary>
        /// The base call gets the enum value cast to int as the numeric id and id.ToString() as the
        /// name. For example, CommandWriteLogTagsId.Command yields the name "Command".
        /// </summary>
        public CommandWriteLogTag(CommandWriteLogTagsId id, TransferType type)
            : base((int)id, id.ToString(), type)
        {
        }
    }

    /// <summary>
    /// Registry for the three command-log tags, which have internal getters and private setters. It
    /// follows the same once-only pattern as the other registries, under its own flag.
    /// </summary>
    class CommandWriteLogTags
    {
        /// <summary>
        /// False until InitializeTags has assigned all three properties, and it is the only state
        /// this class keeps.
        /// </summary>
        private static bool _registerd;

        /// <summary>
        /// 服务名
        /// </summary>
        internal static MessageTag Command { get; private set; }

        /// <summary>
        /// 服务ID+服务名
        /// </summary>
        internal static MessageTag ServiceIdName { get; private set; }

        /// <summary>
        /// 命令日志请求tag
        /// </summary>
        internal static MessageTag CommandWriteLogRequest { get; private set; }



        /// <summary>
        /// Unlike the InitializeTags of the other registries, this one is declared public. It
        /// builds two String tags and one Dictionary tag, then sets _registerd so that later calls
        /// skip the block.
        /// </summary>
        public static void InitializeTags()
        {
            if (!_registerd)
            {
                // Command and ServiceIdName are String tags, and CommandWriteLogRequest below is
                // the Dictionary tag.
                Command = new CommandWriteLogTag(CommandWriteLogTagsId.Command, TransferType.String);
                ServiceIdName = new CommandWriteLogTag(CommandWriteLogTagsId.ServiceIdName, TransferType.String);
                CommandWriteLogRequest = new CommandWriteLogTag(CommandWriteLogTagsId.CommandWriteLogRequest, TransferType.Dictionary);
                // Set after all three assignments, so a run that throws partway is repeated in
                // full on the next call.
                _registerd = true;
            }
        }
    }

	/// <summary>
	/// Tag type for CommonTags, built the same way as the other tag types, from a CommonTagId
	/// member.
	/// </summary>
	class CommonTag : MessageTag
	{
		/// <summary>
		/// Passes (int)id as the numeric id and id.ToString() as the name. Renaming a CommonTagId
		/// member therefore also changes the name string given to MessageTag.
		/// </summary>
		public CommonTag(CommonTagId id, TransferType type):base((int)id, id.ToString(), type)
		{
		}
	}
	
	/// <summary>
	/// Registry for description, organization, terminal and account tags. OrganizationInfo,
	/// TerminalInfo and ClientAccountMessage are the Dictionary tags, and their samples show them
	/// wrapping the related String values.
	/// </summary>
	class CommonTags
	{
		/// <summary>
		/// Same role as the flag in ChatTags, but for this class only. Initializing one registry
		/// leaves the properties of every other registry null.
		/// </summary>
		private static bool _initialized;

		/// <summary>
		/// 描述信息
		/// </summary>
		public static MessageTag Description { get; private set; }
		/// <summary>
		/// 组织结构信息；
		/// 
		/// chatTagId形式：
		///	&lt;Dictionary&gt;
		///	&lt;AccountId&gt;
		///	&lt;String FullName="Alsaren.miviVel.Protocol.CommonTags.AccountId"&gt;
		///	&lt;Value&gt;M0_04&lt;/Value&gt;
		///	&lt;/String&gt;
		///	&lt;/AccountId&gt;
		///	&lt;SmallAvatar&gt;
		///	&lt;Binary FullName="Alsaren.miviVel.Protocol.CommonTags.SmallAvatar"&gt;
		///	&lt;Value Encoding="Base64"/&gt;
		///	&lt;/Binary&gt;
		///	&lt;/SmallAvatar&gt;
		///	&lt;PinyinNameUp FullName="Alsaren.miviVel.Protocol.CommonTags.PinyinNameUp"&gt;
		///	&lt;Value Encoding="Base64"&gt;VFk=&lt;/Value&gt;
		///	&lt;/PinyinNameUp&gt;
		///	&lt;DepartmentId&gt;
		///	&lt;String FullName="Alsaren.miviVel.Protocol.CommonTags.DepartmentId"&gt;
		///	&lt;Value&gt;ON201202244121090B22&lt;/Value&gt;
		///	&lt;/String&gt;
		///	&lt;/DepartmentId&gt;
		///	&lt;LoginDate FullName="Alsaren.miviVel.Protocol.CommonTags.LoginDate"&gt;
		///	&lt;DateTime&gt;0268-09-29T00:00:00-00:00&lt;/DateTime&gt;
		///	&lt;/LoginDate&gt;
		///	&lt;ChargePeople FullName="Alsaren.miviVel.Protocol.CommonTags.ChargePeople"&gt;
		///	&lt;Value&gt;M0_34&lt;/Value&gt;
		///	&lt;/ChargePeople&gt;
		///	&lt;Id FullName="Alsaren.miviVel.Protocol.CommonTags.Id"&gt;
		///	&lt;Value Encoding="Base64"&gt;d8mD8FrYuk+iUjYmOSdOLw==&lt;/Value&gt;
		///	&lt;/Id&gt;
		///	&lt;LoginName FullName="Alsaren.miviVel.Protocol.CommonTags.LoginName"&gt;
		///	&lt;Value&gt;&lt;/Value&gt;
		///	&lt;/LoginName&gt;
		///	&lt;Name FullName="Alsaren.miviVel.Protocol.CommonTags.Name"&gt;
		///	&lt;Value Encoding="Base64"&gt;5rGg6Iif&lt;/Value&gt;
		///	&lt;/Name&gt;
		///	&lt;/Dictionary&gt;
		/// </summary>
		public static MessageTag OrganizationInfo { get; private set; }
		/// <summary>
		/// 组织结构ID.
		/// </summary>
		public static MessageTag OrganizationId { get; private set; }
		/// <summary>
		/// /**组织名称*/
		/// </summary>
		public static MessageTag OrganizationName { get; private set; }
		/// <summary>
		/// /**组织描述*/
		/// </summary>
		public static MessageTag OrganizationDescription { get; private set; }

		/// <summary>
		/// 终端信息。目前但会终端ID；
		/// /**TerminalInfoId*/
		/// chatTagId形式：
		///&lt;Dictionary&gt;
		///&lt;TerminalId&gt;
		///&lt;String FullName="Alsaren.miviVel.Protocol.CommonTags.TerminalId"&gt;
		///&lt;Value&gt;&lt;/Value&gt;
		///&lt;/String&gt;
		///&lt;/TerminalId&gt;
		///&lt;/Dictionary&gt;
		/// </summary>
		public static MessageTag TerminalInfo { get; private set; }
		/// <summary>
		/// String tag for the terminal id. The TerminalInfo sample above shows it inside a
		/// Dictionary.
		/// </summary>
		public static MessageTag TerminalId { get; private set; }
		/// <summary>
		/// 终端名称
		/// </summary>
		public static MessageTag TerminalName { get; private set; }
		/// <summary>
		/// 终端描述
		/// </summary>
		public static MessageTag TerminalDescription { get; private set; }
		/// <summary>
		/// 是否是公共终端；
		/// 
		/// </summary>
		public static MessageTag IsShared { get; private set; }


		/// <summary>
		/// 账号信息。
		/// 
		/// chatTagId形式：
		///	&lt;Dictionary&gt;
		///		&lt;AccountId&gt;
		///			&lt;String FullName="Alsaren.miviVel.Protocol.ChatTags.AccountId"&gt;
		///				&lt;Value&gt;SA&lt;/Value&gt;
		///			&lt;/String&gt;
		///		&lt;/AccountId&gt;
		///		&lt;AccountName&gt;
		///			&lt;String FullName="Alsaren.miviVel.Protocol.ChatTags.AccountName"&gt;
		///				&lt;Value Encoding="Base64"&gt;VEk=&lt;/Value&gt;
		///			&lt;/String&gt;
		///		&lt;/AccountName&gt;
		///	&lt;/Dictionary&gt;
		/// </summary>
		public static MessageTag AccountId { get; private set; }
		/// <summary>
		/// /**账号名称*/
		/// </summary>
		public static MessageTag AccountName { get; private set; }
		/// <summary>
		/// 会话ID
		/// </summary>
		public static MessageTag SessionId { get; private set; }
		/// <summary>
		/// 和客户端登录一样的标记
		/// </summary>
		public static MessageTag LoginSource { get; private set; }
		/// <summary>
		/// 客户端账户信息标签;
		/// chatTagId形式：
		///&lt;Dictionary&gt;
		///&lt;AccountMessage&gt;
		///&lt;Dictionary FullName="Alsaren.miviVel.Protocol.CommonTags.AccountMessage"&gt;
		///&lt;AccountId&gt;
		///&lt;String FullName="Alsaren.miviVel.Protocol.CommonTags.AccountId"&gt;
		///&lt;Value&gt;YX&lt;/Value&gt;
		///&lt;/String&gt;
		///&lt;/AccountId&gt;
		///&lt;PinyinNameUp FullName="Alsaren.miviVel.Protocol.CommonTags.PinyinNameUp"&gt;
		///&lt;Value Encoding="Base64"&gt;SU5ZSU5fQ0g=&lt;/Value&gt;
		///&lt;/PinyinNameUp&gt;
		///&lt;SmallAvatar&gt;
		///&lt;Binary FullName="Alsaren.miviVel.Protocol.CommonTags.SmallAvatar"&gt;
		///&lt;Value Encoding="Base64"/&gt;
		///&lt;/Binary&gt;
		///&lt;/SmallAvatar&gt;
		///&lt;PinyinNameUp FullName="Alsaren.miviVel.Protocol.CommonTags.PinyinNameUp"&gt;
		///&lt;Value Encoding="Base64"&gt;VFk=&lt;/Value&gt;
		///&lt;/PinyinNameUp&gt;
		///&lt;DepartmentId&gt;
		///&lt;String FullName="Alsaren.miviVel.Protocol.CommonTags.DepartmentId"&gt;
		///&lt;Value&gt;ON201202244121090B22&lt;/Value&gt;
		///&lt;/String&gt;
		///&lt;/DepartmentId&gt;
		///&lt;LoginDate FullName="Alsaren.miviVel.Protocol.CommonTags.LoginDate"&gt;
		///&lt;DateTime&gt;0268-09-29T00:00:00-00:00&lt;/DateTime&gt;
		///&lt;/LoginDate&gt;
		///&lt;ChargePeople FullName="Alsaren.miviVel.Protocol.CommonTags.ChargePeople"&gt;
		///&lt;Value&gt;M0_34&lt;/Value&gt;
		///&lt;/ChargePeople&gt;
		///&lt;Id FullName="Alsaren.miviVel.Protocol.CommonTags.Id"&gt;
		///&lt;Value Encoding="Base64"&gt;d8mD8FrYuk+iUjYmOSdOLw==&lt;/Value&gt;
		///&lt;/Id&gt;
		///&lt;LoginName FullName="Alsaren.miviVel.Protocol.CommonTags.LoginName"&gt;
		///&lt;Value&gt;&lt;/Value&gt;
		///&lt;/LoginName&gt;
		///&lt;Name FullName="Alsaren.miviVel.Protocol.CommonTags.Name"&gt;
		///&lt;Value Encoding="Base64"&gt;5rGg6Iif&lt;/Value&gt;
		///&lt;/Name&gt;
		///&lt;/Dictionary&gt;
		///&lt;/AccountMessage&gt;
		///&lt;RemarkName&gt;
		///&lt;Dictionary FullName="Alsaren.miviVel.Protocol.CommonTags.RemarkName"&gt;
		///&lt;AccountId&gt;
		///&lt;String FullName="Alsaren.miviVel.Protocol.CommonTags.AccountId"&gt;
		///&lt;Value&gt;YX&lt;/Value&gt;
		///&lt;/String&gt;
		///&lt;/AccountId&gt;
		///&lt;RemarkName&gt;
		///&lt;String FullName="Alsaren.miviVel.Protocol.CommonTags.RemarkName"&gt;
		///&lt;Value Encoding="Base64"/&gt;
		///&lt;/String&gt;
		///&lt;/RemarkName&gt;
		///&lt;/Dictionary&gt;
		///&lt;/RemarkName&gt;
		///&lt;/Dictionary&gt;
		///		&lt;Dictionary&gt;
		///			&lt;AccountId&gt;
		///				&lt;String FullName="Alsaren.miviVel.Protocol.ChatTags.AccountId"&gt;
		///					&lt;Value&gt;SA&lt;/Value&gt;
		///				&lt;/String&gt;
		///			&lt;/AccountId&gt;
		///			&lt;AccountName&gt;
		///				&lt;String FullName="Alsaren.miviVel.Protocol.ChatTags.AccountName"&gt;
		///					&lt;Value Encoding="Base64"&gt;VEk=&lt;/Value&gt;
		///				&lt;/String&gt;
		///			&lt;/AccountName&gt;
		///		&lt;/Dictionary&gt;
		///	&lt;/Dictionary&gt;
		/// </summary>
		public static MessageTag ClientAccountMessage { get; private set; }

		/// <summary>
		/// Builds all fifteen CommonTags in one guarded block. Ten are String tags, three are
		/// Dictionary tags, one is Bool (IsShared) and one is Integer (LoginSource).
		/// </summary>
		internal static void InitializeTags()
		{
			if(!_initialized)
			{
				Description = new CommonTag(CommonTagId.Description, TransferType.String);
				// OrganizationInfo and TerminalInfo are Dictionary tags, while the id, name and
				// description tags next to them are String tags.
				OrganizationInfo = new CommonTag(CommonTagId.OrganizationInfo, TransferType.Dictionary);
				OrganizationId = new CommonTag(CommonTagId.OrganizationId, TransferType.String);
				OrganizationName = new CommonTag(CommonTagId.OrganizationName, TransferType.String);
				OrganizationDescription = new CommonTag(CommonTagId.OrganizationDescription, TransferType.String);
				TerminalInfo = new CommonTag(CommonTagId.TerminalInfo, TransferType.Dictionary);
				TerminalId = new CommonTag(CommonTagId.TerminalId, TransferType.String);
				TerminalName = new CommonTag(CommonTagId.TerminalName, TransferType.String);
				TerminalDescription = new CommonTag(CommonTagId.TerminalDescription, TransferType.String);
				IsShared = new CommonTag(CommonTagId.IsShared, TransferType.Bool);
				AccountId = new CommonTag(CommonTagId.AccountId, TransferType.String);
				AccountName = new CommonTag(CommonTagId.AccountName, TransferType.String);
				SessionId = new CommonTag(CommonTagId.SessionId, TransferType.String);
				LoginSource = new CommonTag(CommonTagId.LoginSource, TransferType.Integer);
				// ClientAccountMessage is a Dictionary tag. Its sample nests further Dictionary
				// elements inside it, so the tag type here describes only the outer value.
				ClientAccountMessage = new CommonTag(CommonTagId.ClientAccountMessage, TransferType.Dictionary);
				// Set last, as in the other registries, so a partial run is redone in full on the
				// next call.
				_initialized = true;
			}
		}
	}
	
	/// <summary>
	/// Tag type for the display tags, built from a DisplayTagId member.
	/// </summary>
	class DisplayTag : MessageTag
	{
		/// <summary>
		/// Same base call as the other tag types: the enum's integer value, the member's name and
		/// the TransferType, passed on unchanged.
		/// </summary>
		public DisplayTag(DisplayTagId id, TransferType type)
			: base((int)id, id.ToString(), type)
		{
		}

	}

	/// <summary>
	/// Registry for image and display-channel tags. Request and result messages are Dictionary
	/// tags, image payloads are Binary, collections are Lists, counts and indexes are Integers, and
	/// the channel id and file token are Strings.
	/// </summary>
	class DisplayTags
	{
		/// <summary>
		/// False until InitializeTags has assigned all eighteen display tags.
		/// </summary>
		private static bool _initialized;

		public static MessageTag GetImage { get; private set; }

		public static MessageTag DisplayChannelId { get; private set; }

		public static MessageTag ImageIndex { get; private set; }//A,表示图象在表里的相对位置的索引

		public static MessageTag GetImageSuccess { get; private set; }

		public static MessageTag GetImagesSuccess { get; private set; }

		/// <summary>
		/// Binary tag for one image's bytes. Images below is the List form, whose sample holds
		/// several Base64 values.
		/// </summary>
		public static MessageTag Image { get; private set; }
		/// <summary>
		/// 一组图象形式：
		///	&lt;List&gt;
		///		&lt;Values Encoding="Base64"&gt;
		///			0123 //图象数据1  
		///			abcd//图象数据2   
		///		&lt;/Values&gt;
		///	&lt;/List&gt;
		/// </summary>
		public static MessageTag Images { get; private set; }

		public static MessageTag GetImages { get; private set; }

		/// <summary>
		/// List tag, one of the two Lists in this class along with Images.
		/// </summary>
		public static MessageTag Requests { get; private set; }

		public static MessageTag CreateDisplayChannel { get; private set; }

		public static MessageTag CreateDisplayChannelSuccess { get; private set; }

		public static MessageTag CloseDisplayChannel { get; private set; }

		/// <summary>
		/// DataType, ImageIndex and ImageCount are the Integer tags in DisplayTags.
		/// </summary>
		public static MessageTag DataType { get; private set; }

		public static MessageTag FileToken { get; private set; }

		public static MessageTag ImageCount { get; private set; }

		/// <summary>
		/// BasicData and ExtendedData are Binary tags, like Image.
		/// </summary>
		public static MessageTag BasicData { get; private set; }

		public static MessageTag ExtendedData { get; private set; }

		/// <summary>
		/// Dictionary tag built last in InitializeTags, like the other result tags for display
		/// channels.
		/// </summary>
		public static MessageTag CreateThridVidDisplayChannelSuccess { get; private set; }

		/// <summary>
		/// Creates all eighteen display tags once, then sets _initialized. Later calls return
		/// without replacing any of them.
		/// </summary>
		internal static void InitializeTags()
		{
			if (!_initialized)
			{
				GetImage = new DisplayTag(DisplayTagId.GetImage, TransferType.Dictionary);
				DisplayChannelId = new DisplayTag(DisplayTagId.DisplayChannelId, TransferType.String);
				ImageIndex = new DisplayTag(DisplayTagId.ImageIndex, TransferType.Integer);
				GetImageSuccess = new DisplayTag(DisplayTagId.GetImageSuccess, TransferType.Dictionary);
				GetImagesSuccess = new DisplayTag(DisplayTagId.GetImagesSuccess, TransferType.Dictionary);
				Image = new DisplayTag(DisplayTagId.Image, TransferType.Binary);
				// Images and Requests are the List tags. GetImages and GetImagesSuccess around
				// them stay Dictionary tags, like their single-image counterparts.
				Images = new DisplayTag(DisplayTagId.Images, TransferType.List);
				GetImages = new DisplayTag(DisplayTagId.GetImages, TransferType.Dictionary);
				Requests = new DisplayTag(DisplayTagId.Requests, TransferType.List);
				CreateDisplayChannel = new DisplayTag(DisplayTagId.CreateDisplayChannel, TransferType.Dictionary);
				CreateDisplayChannelSuccess = new DisplayTag(DisplayTagId.CreateDisplayChannelSuccess, TransferType.Dictionary);
				CloseDisplayChannel = new DisplayTag(DisplayTagId.CloseDisplayChannel, TransferType.Dictionary);
				DataType = new DisplayTag(DisplayTagId.DataType, TransferType.Integer);
				FileToken = new DisplayTag(DisplayTagId.FileToken, TransferType.String);
				ImageCount = new DisplayTag(DisplayTagId.ImageCount, TransferType.Integer);
				BasicData = new DisplayTag(DisplayTagId.BasicData, TransferType.Binary);
				ExtendedData = new DisplayTag (DisplayTagId.ExtendedData, TransferType.Binary);
				CreateThridVidDisplayChannelSuccess = new DisplayTag (DisplayTagId.CreateThridVidDisplayChannelSuccess, TransferType.Dictionary);
				// Set only after every display tag exists, so a run that throws partway rebuilds
				// all of them on the next call.
				_initialized = true;
			}
		}
	}

	/// <summary>
	/// Tag type for the live talking tags, built from a LiveTalkingTagId member.
	/// </summary>
	class LiveTalkingTag : MessageTag 
	{
		/// <summary>
		/// Because the name comes from id.ToString(), the IsSenderOffline property below gets the
		/// name "IsSenderOffLine" from its enum member, not from the property's spelling.
		/// </summary>
		public LiveTalkingTag(LiveTalkingTagId id, TransferType type)
			: base((int)id, id.ToString(), type)
		{
		}

	}

	/// <summary>
	/// Registry for the live talking tags. Start, cancel, reject, accept and heartbeat requests and
	/// notifications are Dictionary tags, as are the server URL request and result. Ids and URLs
	/// are String tags, the mode is an Integer tag and the offline flag is a Bool tag.
	/// </summary>
	class LiveTalkingTags {

		/// <summary>
		/// False until InitializeTags has assigned every live talking tag, and it is separate from
		/// the flags of the other registries.
		/// </summary>
		private static bool _initialized;

		/// <summary>
		/// 消息标签。
		/// </summary>
		public static MessageTag LiveTalkingMessage { get; private set; }
		
		/// <summary>
		/// 对讲会话表。
		/// </summary>
		public static MessageTag ChatTableId { get; private set; }
		
		/// <summary>
		/// 发送人
		/// </summary>
		public static MessageTag SenderId { get; private set; }
		/// <summary>
		/// 接收人
		/// </summary>
		public static MessageTag TargetId { get; private set; }
		/// <summary>
		/// 对讲模式。
		/// </summary>
		public static MessageTag LiveTalkingMode { get; private set; }

		/// <summary>
		/// 对讲办法ID。
		/// </summary>
		public static MessageTag ApplyId { get; private set; }


		/// <summary>
		/// 发起对讲请求；
		/// /**起始对讲请求（与对讲因素无关）*/
		/// chatTagId形式：
		///	
		///	&lt;SenderId&gt;
		///		&lt;String FullName="Alsaren.miviVel.Protocol.LiveTalkingTags.SenderId"&gt;
		///			&lt;Value&gt;SA&lt;/Value&gt;
		///		&lt;/String&gt;
		///	&lt;/SenderId&gt;
		/// 
		///	&lt;TargetId&gt;
		///		&lt;String FullName="Alsaren.miviVel.Protocol.LiveTalkingTags.TargetId"&gt;
		///			&lt;Value&gt;S5&lt;/Value&gt;
		///		&lt;/String&gt;
		///	&lt;/TargetId&gt;
		/// 	&lt;LiveTalkingMode&gt;
		/// 		&lt;Integer FullName="Alsaren.miviVel.Protocol.LiveTalkingTags.LiveTalkingMode"&gt;
		///			&lt;Value Encoding="signed-1-byte"&gt;0&lt;/Value&gt;
		///		&lt;/Integer&gt;
		/// 	&lt;/LiveTalkingMode&gt;
		/// </summary>
		public static MessageTag StartLiveTalkingRequest { get; private set; }
		/// <summary>
		/// 发起对讲的通知
		/// </summary>
		public static MessageTag StartLiveTalkingNotification { get; private set; }
		/// <summary>
		/// 取消对讲请求。
		/// </summary>
		public static MessageTag CancelLiveTalkingRequest { get; private set; }
		/// <summary>
		/// 取消对讲的通知
		/// </summary>
		public static MessageTag CancelLiveTalkingNotification { get; private set; }
		/// <summary>
		/// 拒绝对讲请求。
		/// </summary>
		public static MessageTag RejectLiveTalkingRequest { get; private set; }
		/// <summary>
		/// 接受对讲请求。
		/// </summary>
		public static MessageTag AcceptLiveTalkingRequest { get; private set; }
		/// <summary>
		/// 接受对讲的通知
		/// </summary>
		public static MessageTag AcceptLiveTalkingNotification { get; private set; }
		/// <summary>
		/// 对讲心跳请求
		/// /**设备心跳、回传系统时间（为保持对讲通道）*/
		/// </summary>
		public static MessageTag LiveTalkingHeartRateRequest { get; private set; }

		/// <summary>
		/// A separate tag from CommonTags.AccountId. It is built from LiveTalkingTagId, not
		/// CommonTagId, although both are String tags.
		/// </summary>
		public static MessageTag AccountId { get; private set; }
		/// <summary>
		/// 取对讲服务器URL请求
		/// </summary>
		public static MessageTag GetLiveTalkingServerUrlRequest { get; private set; }
		/// <summary>
		/// 取对讲服务器URL应答
		/// </summary>
		public static MessageTag GetLiveTalkingServerUrlResult { get; private set; }
		/// <summary>
		/// 对讲服务器URL
		/// </summary>
		public static MessageTag ServerUrl { get; private set; }

		/// <summary>
		/// Bool tag. Its name string is taken from the enum member, as the constructor note above
		/// describes.
		/// </summary>
		public static MessageTag IsSenderOffline { get; private set; }

		/// <summary>
		/// The four upload and download URL tags are String tags, one pair for the sender and one
		/// for the target.
		/// </summary>
		public static MessageTag SenderUploadUrl { get; private set; }

		public static MessageTag SenderDownloadUrl { get; private set; }

		public static MessageTag TargetUploadUrl { get; private set; }

		public static MessageTag TargetDownloadUrl { get; private set; }

		/// <summary>
		/// Creates all twenty-three live talking tags once. SenderId and ChatTableId here are
		/// separate objects from the ChatTags properties of the same names.
		/// </summary>
		internal static void InitializeTags()
		{
			if (!_initialized)
			{
				LiveTalkingMessage = new LiveTalkingTag(LiveTalkingTagId.LiveTalkingMessage, TransferType.Dictionary);
				ChatTableId = new LiveTalkingTag(LiveTalkingTagId.ChatTableId, TransferType.String);
				SenderId = new LiveTalkingTag (LiveTalkingTagId.SenderId, TransferType.String);
				TargetId = new LiveTalkingTag (LiveTalkingTagId.TargetId, TransferType.String);
				// The only Integer tag here. The StartLiveTalkingRequest sample writes it as a
				// signed one-byte value of 0.
				LiveTalkingMode = new LiveTalkingTag(LiveTalkingTagId.LiveTalkingMode, TransferType.Integer);
				ApplyId = new LiveTalkingTag(LiveTalkingTagId.ApplyId, TransferType.String);
				StartLiveTalkingRequest = new LiveTalkingTag(LiveTalkingTagId.StartLiveTalkingRequest, TransferType.Dictionary);
				StartLiveTalkingNotification = new LiveTalkingTag(LiveTalkingTagId.StartLiveTalkingNotification, TransferType.Dictionary);
				CancelLiveTalkingRequest = new LiveTalkingTag(LiveTalkingTagId.CancelLiveTalkingRequest, TransferType.Dictionary);
				CancelLiveTalkingNotification = new LiveTalkingTag(LiveTalkingTagId.CancelLiveTalkingNotification, TransferType.Dictionary);
				RejectLiveTalkingRequest = new LiveTalkingTag(LiveTalkingTagId.RejectLiveTalkingRequest, TransferType.Dictionary);
				AcceptLiveTalkingRequest = new LiveTalkingTag(LiveTalkingTagId.AcceptLiveTalkingRequest, TransferType.Dictionary);
				AcceptLiveTalkingNotification = new LiveTalkingTag(LiveTalkingTagId.AcceptLiveTalkingNotification, TransferType.Dictionary);
				// Heartbeat request tag. Like the other request and notification tags in this
				// class, it is a Dictionary tag.
				LiveTalkingHeartRateRequest= new LiveTalkingTag(LiveTalkingTagId.LiveTalkingHeartRateRequest, TransferType.Dictionary);
				AccountId = new LiveTalkingTag(LiveTalkingTagId.AccountId, TransferType.String);
				GetLiveTalkingServerUrlRequest = new LiveTalkingTag(LiveTalkingTagId.GetLiveTalkingServerUrlRequest, TransferType.Dictionary);
				GetLiveTalkingServerUrlResult = new LiveTalkingTag(LiveTalkingTagId.GetLiveTalkingServerUrlResult, TransferType.Dictionary);
				ServerUrl = new LiveTalkingTag(LiveTalkingTagId.ServerUrl, TransferType.String);
				// The property is IsSenderOffline, but the enum member is IsSenderOffLine, and
				// that member's name is what reaches MessageTag.
				IsSenderOffline = new LiveTalkingTag (LiveTalkingTagId.IsSenderOffLine, TransferType.Bool);
				SenderUploadUrl = new LiveTalkingTag(LiveTalkingTagId.SenderUploadUrl, TransferType.String);
				SenderDownloadUrl = new LiveTalkingTag(LiveTalkingTagId.SenderDownloadUrl, TransferType.String);
				TargetUploadUrl = new LiveTalkingTag(LiveTalkingTagId.TargetUploadUrl, TransferType.String);
				TargetDownloadUrl = new LiveTalkingTag(LiveTalkingTagId.TargetDownloadUrl, TransferType.String);
				// Set after all twenty-three assignments. Any new tag in this class must be
				// assigned before this line, or its property stays null.
				_initialized = true;
			}
				
		}
	}

/// <summary>
/// Tag type for live video, built from a LiveVideoTagId member.
/// </summary>
class LiveVideoTag : MessageTag
	{
		/// <summary>
		/// Passes (int)id, id.ToString() and type to MessageTag unchanged, the same way every tag
		/// type defined in this namespace does.
		/// </summary>
		public LiveVideoTag(LiveVideoTagId id, TransferType type)
			: base((int)id, id.ToString(), type)
		{
		}
	}

}
