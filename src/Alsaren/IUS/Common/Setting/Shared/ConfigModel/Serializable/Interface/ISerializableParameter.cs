namespace Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.Interface
{
    /// <summary>
    /// A parameter as written to a settings file: its name and a value whose runtime type tells
    /// which parameter class it is read back into.
    /// </summary>
    public interface ISerializableParameter
    {
        string Name { get; }

        object Value { get; }
    }
}
