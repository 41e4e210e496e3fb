using System.Collections.Generic;
using Alsaren.IUS.Common.Interfaces;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.Interface;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Parameter
{
    /// <summary>
    /// The sections of one settings file; Id is the file's name, e.g. "Setting.conf".
    /// </summary>
    public class SectionParameters : ISetting, IStorage
    {
        public string Id { get; set; }

        public List<ISerializableParameterSection> Sections { get; set; } = new List<ISerializableParameterSection>();
    }
}
