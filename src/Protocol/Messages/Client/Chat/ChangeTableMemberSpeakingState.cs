/*
 * Builds and decodes a request to change speaking state at a table: a table id, a SpeakingState
 * value, an all-members flag and a member id. The enum travels as an integer element and the flag
 * as a bool element. The decoding constructor casts the integer back, and Convert guards that
 * constructor by tag.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Chat
{
	using Alsaren.IUS.Common.Transfer;
	using Alsaren.miviVel.Protocol.Infrastructures;

	internal class ChangeTableMemberSpeakingState : ClientRequestMessage
    {
        public string TableId { get; }

        public SpeakingState SpeakingState { get; }

        public bool IsAllNoSpeaking { get; }

        public string MemberId { get; }

        public ChangeTableMemberSpeakingState(string tableId, SpeakingState speakingState, bool isAllNoSpeaking, string memberId) : base(ChatTags.ChangeTableMemberSpeakingState)
        {
            TableId = tableId;
            SpeakingState = speakingState;
            IsAllNoSpeaking = isAllNoSpeaking;
            MemberId = memberId;

            AddMessage(ChatTags.TableId, new StringElement(TableId));
            // SpeakingState is sent as its underlying int, so both ends must share the same enum
            // numbering.
            AddMessage(ChatTags.SpeakingState, new IntegerElement((int) SpeakingState));
            AddMessage(ChatTags.IsAllNoSpeaking, new BoolElement(IsAllNoSpeaking));
            AddMessage(ChatTags.ChatMemberId, new StringElement(MemberId));
        }

        private ChangeTableMemberSpeakingState(Message message) : base(message)
        {
            TableId = GetElement<StringElement>(ChatTags.TableId).Value;
            // The cast does not check the value, so an int with no named SpeakingState member is
            // kept as that bare number.
            SpeakingState = (SpeakingState) GetElement<IntegerElement>(ChatTags.SpeakingState).Value;
            IsAllNoSpeaking = GetElement<BoolElement>(ChatTags.IsAllNoSpeaking).Value;
            MemberId = GetElement<StringElement>(ChatTags.ChatMemberId).Value;
        }

        public static ChangeTableMemberSpeakingState Convert(Message message)
        {
            // Any other tag gives null.
            if (message.Tag != ChatTags.ChangeTableMemberSpeakingState)
            {
                return null;
            }

            return new ChangeTableMemberSpeakingState(message);
        }
    }
}
