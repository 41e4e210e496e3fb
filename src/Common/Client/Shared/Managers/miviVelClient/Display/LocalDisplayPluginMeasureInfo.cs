/*
 * Carries one measurement record tied to an exam record id: two physical delta values plus the Id
 * inherited from LocalDbModelBase. The parameterless constructor leaves every value at its
 * default, while the four-argument one fills all of them.
 */
using DisplayPlugin.Common.Cleint.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient.Display
{
    public class LocalDisplayPluginMeasureInfo : LocalDbModelBase, ILocalDisplayPluginMeasureInfo
    {
        public double PhysicalDeltaX { get; set; }

        public double PhysicalDeltaY { get; set; }

        public string ExamRecordId { get; set; }

        public LocalDisplayPluginMeasureInfo()
        {
        }

        public LocalDisplayPluginMeasureInfo(string id, string examRecordId, double physicalDeltaX, double physicalDeltaY)
        {
            this.Id = id;
            this.ExamRecordId = examRecordId;
            this.PhysicalDeltaX = physicalDeltaX;
            this.PhysicalDeltaY = physicalDeltaY;
        }
    }
}
