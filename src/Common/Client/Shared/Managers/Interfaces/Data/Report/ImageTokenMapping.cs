namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report
{
    /// <summary>
    /// A report image's name and the file token the server stored it under.
    /// </summary>
    public class ImageTokenMapping
    {
        public string ImageName { get; set; }

        public string Token { get; set; }

        public ImageTokenMapping()
        {
        }

        public ImageTokenMapping(string imageName, string token)
        {
            ImageName = imageName;
            Token = token;
        }
    }
}
