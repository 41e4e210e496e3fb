namespace Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters
{
    /// <summary>
    /// A named setting in a section, with change tracking against its initial value.
    /// </summary>
    public interface IParameter
    {
        string Name { get; }

        string Section { get; set; }

        bool IsChanged { get; }

        void ChangeInitialValue();

        void ChangeParameterValue(object value);
    }
}
