namespace Alsaren.IUS.Common.Transfer
{
    /// <summary>
    /// The reply that tells how a request ended, by a result code. Two results are equal (==)
    /// when their codes are, so a received result compares equal to the one it was sent as.
    /// Its tags belong to the transfer layer itself and are known to every reader.
    /// </summary>
    public class ResultMessage : DictionaryMessage
    {
        internal static readonly MessageTag ResultTag = new MessageTag(1, "Result", TransferType.Dictionary);

        internal static readonly MessageTag CodeTag = new MessageTag(2, "ResultCode", TransferType.Integer);

        public int Code { get; }

        public ResultMessage(int code)
            : base(ResultTag)
        {
            Code = code;
            AddMessage(CodeTag, new IntegerElement(code));
        }

        protected ResultMessage(Message message)
            : base(message)
        {
            Code = GetElement<IntegerElement>(CodeTag).Value;
        }

        /// <summary>
        /// Returns null when the message is not a result.
        /// </summary>
        public static ResultMessage Convert(Message message)
        {
            return message.Tag != ResultTag ? null : new ResultMessage(message);
        }

        public static bool operator ==(ResultMessage left, ResultMessage right)
        {
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return ReferenceEquals(left, right);
            }
            return left.Code == right.Code;
        }

        public static bool operator !=(ResultMessage left, ResultMessage right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return this == obj as ResultMessage;
        }

        public override int GetHashCode()
        {
            return Code;
        }
    }
}
