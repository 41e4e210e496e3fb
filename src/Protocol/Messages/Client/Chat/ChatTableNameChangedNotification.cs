/*
 * Notifies that a chat table was renamed, carrying the table id and the new name. Unlike the other
 * chat messages here, it uses the ChatTableId and ChatTableName tags rather than TableId and
 * TableName. The decoding constructor reads those same two tags, so both constructors must change
 * together.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Chat
{
	using Alsaren.IUS.Common.Transfer;

	internal class ChatTableNameChangedNotification : DictionaryMessage
    {
        public string TableId { get; }

        public string TableName { get; }

        public ChatTableNameChangedNotification(string chaTableId, string tableName) : base(ChatTags.ChatTableNameChangedNotification)
        {
            TableId = chaTableId;
            AddMessage(ChatTags.ChatTableId, new StringElement(chaTableId));

            TableName = tableName;
            AddMessage(ChatTags.ChatTableName, new StringElement(tableName));   
        }

        private ChatTableNameChangedNotification(Message message) : base(message)
        {
            TableId = GetElement<StringElement>(ChatTags.ChatTableId).Value;
            TableName = GetElement<StringElement>(ChatTags.ChatTableName).Value;
        }

        /// <summary>
        /// Returns null for any tag other than ChatTableNameChangedNotification.
        /// </summary>
        public static ChatTableNameChangedNotification Convert(Message message)
        {
            if (message.Tag != ChatTags.ChatTableNameChangedNotification)
            {
                return null;
            }

            return new ChatTableNameChangedNotification(message);
        }
    }
}
