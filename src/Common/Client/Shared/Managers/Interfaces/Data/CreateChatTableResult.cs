namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// The outcome of opening a chat: the table when it succeeded.
    /// </summary>
    public class CreateChatTableResult
    {
        public CreateChatTableStatus CreateChatTableStatus { get; }

        public LocalChatTable ChatTable { get; }

        public CreateChatTableResult(CreateChatTableStatus createChatTableStatus, LocalChatTable chatTable = null)
        {
            CreateChatTableStatus = createChatTableStatus;
            ChatTable = chatTable;
        }
    }
}
