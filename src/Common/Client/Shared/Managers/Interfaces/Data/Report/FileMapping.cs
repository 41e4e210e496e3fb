using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report
{
    /// <summary>
    /// The images of an account's reports that were uploaded, by name and token.
    /// </summary>
    public class FileMapping
    {
        public List<ImageTokenMapping> ImageTokenMapping { get; set; } = new List<ImageTokenMapping>();
    }
}
