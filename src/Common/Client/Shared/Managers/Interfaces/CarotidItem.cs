/*
 * Immutable record that pairs an exam data ID and an exam record ID with the file tokens of a
 * carotid exam's wall surface model and lumen model. The constructor sets all four values once.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    public class CarotidItem
    {
        public string ExamDataId { get; }

        /// <summary>
        /// 检查记录ID
        /// </summary>
        public string ExamRecordId { get; }

        /// <summary>
        /// 管壁三维数据
        /// </summary>
        public string SurfaceFileToken { get; }

        /// <summary>
        /// 管腔三维数据
        /// </summary>
        public string MdlFileToken { get; }

        public CarotidItem(string examDataId, string examRecordId, string surfaceFileToken, string mdlFileToken)
        {
            ExamDataId = examDataId;
            ExamRecordId = examRecordId;
            SurfaceFileToken = surfaceFileToken;
            MdlFileToken = mdlFileToken;
        }
    }
}
