namespace Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters
{
    /// <summary>
    /// Marks the single-value parameters (ParameterBase&lt;T&gt;), which are stored as they are.
    /// </summary>
    public interface IParameterBase
    {
    }
}
