using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters
{
    /// <summary>
    /// A string chosen from a list of choices (Source). It is saved as a StringParameter holding
    /// the chosen value, so ChangeParameterValue takes a StringParameter.
    /// </summary>
    [DataContract]
    public class EnumStringParameter : IParameter
    {
        private string _initialValue;

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public List<string> Source { get; set; }

        public string Name { get; set; }

        public string Section { get; set; }

        public bool IsChanged
        {
            get { return !Equals(_initialValue, Value); }
        }

        public void ChangeInitialValue()
        {
            _initialValue = Value;
        }

        public void ChangeParameterValue(object value)
        {
            var parameter = value as StringParameter;
            if (parameter != null)
            {
                Value = parameter.Value;
            }
        }

        public void ChangeSource(List<string> source, string value)
        {
            Source = source;
            Value = value;
        }
    }
}
