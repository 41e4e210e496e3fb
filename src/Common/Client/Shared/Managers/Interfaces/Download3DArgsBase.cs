/*
 * Abstract base for carotid 3D download arguments, holding the exam data ID that every subclass
 * shares.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    public abstract class Download3DArgsBase : ICarotid3DDownloadArgs
    {
        public string ExamDataId { get; }

        protected Download3DArgsBase(string examDataId)
        {
            ExamDataId = examDataId;
        }
    }
}
