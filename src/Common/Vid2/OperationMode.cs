namespace Alsaren.miviVel.Common.Vid2
{
    /// <summary>
    /// How an AlsarenImageData opens its file: Create writes a new one, Open reads an existing one.
    /// </summary>
    public enum OperationMode
    {
        Create,
        Open
    }
}
