namespace Alsaren.IUS.Common.Transfer
{
    /// <summary>
    /// How the element under a tag is written to bytes; the reader takes it from the tag it meets.
    /// </summary>
    public enum TransferType
    {
        String,
        Integer,
        Bool,
        DateTime,
        Binary,
        Float,
        Double,
        Dictionary,
        List
    }
}
