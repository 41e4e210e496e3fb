/*
 * Data contract wrapping a list of sign strings, serialized through its one Signs member.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace Alsaren.miviVel.Common.Client.Shared.Managers.DiagnosisTerm
{
    [DataContract]
    public class Sign
    {
        [DataMember]
        public List<string> Signs { get; set; }
    }
}
