/*
 * Event arguments with no payload; the event itself is the signal.
 */
using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    public class SpeakingStateChangedArgs : EventArgs
    {
    }
}
