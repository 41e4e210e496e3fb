using System;
using System.Collections.Generic;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Guide
{
    /// <summary>
    /// The steps of the guide to a first terminal and the one shown. A mobile device scans the
    /// terminal's QR code, other sources type the terminal's name and password. Going back from the
    /// first step skips the guide; going on from the last ends it; both raise OnFinished.
    /// </summary>
    public class TerminalGuideConfig
    {
        private readonly List<StepItem> _steps;
        private int _index;

        public event EventHandler OnFinished;

        public StepItem CurrentStep => _steps[_index];

        public TerminalGuideConfig(LoginSource loginSource)
        {
            _steps = new List<StepItem>
            {
                new StepItem(StepType.StartGuide),
                new StepItem(loginSource == LoginSource.MobileDevice ? StepType.ScanQrGuide : StepType.InpuTerminalInfoGuide),
                new StepItem(StepType.AddTerminalGuide),
                new StepItem(StepType.FinishGuide)
            };
        }

        public void GotoNextStep()
        {
            if (_index == _steps.Count - 1)
            {
                OnFinished?.Invoke(this, EventArgs.Empty);
                return;
            }
            _index++;
        }

        public void GotoPreviousStep()
        {
            if (_index == 0)
            {
                OnFinished?.Invoke(this, EventArgs.Empty);
                return;
            }
            _index--;
        }
    }
}
