/*
 * Guide steps in order: start, terminal info input, QR scan, adding, finish.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Guide
{
    public enum StepType
    {
        StartGuide,
        InpuTerminalInfoGuide,
        ScanQrGuide,
        AddTerminalGuide,
        FinishGuide
    }
}
