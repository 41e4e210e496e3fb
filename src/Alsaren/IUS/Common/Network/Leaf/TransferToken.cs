namespace Alsaren.IUS.Common.Network.Leaf
{
    /// <summary>
    /// A request id reserved on a leaf before the request is sent; the reply comes back under it.
    /// </summary>
    public class TransferToken
    {
        public int Id { get; }

        public TransferToken(int id)
        {
            Id = id;
        }
    }
}
