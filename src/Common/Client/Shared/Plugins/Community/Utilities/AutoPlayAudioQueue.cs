/*
 * Queues audio message view models for automatic playback: after Start, each one given to Inqueue
 * is added to one shared SequenceExecutor that runs Execute on it, and Cancel turns intake off and
 * cancels the executor.
 */
using System;

using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities.Executors;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.Other;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Utilities
{
    class AutoPlayAudioQueue
    {
        static AutoPlayAudioQueue _instance;
        readonly SequenceExecutor<OtherAudioMessageViewModel> _queue;

        public bool IsStarting { get; private set; }

        /// <summary>
        /// Created on first access and reused afterwards, so every caller shares one queue.
        /// </summary>
        public static AutoPlayAudioQueue Instance => _instance ?? (_instance = new AutoPlayAudioQueue());

        AutoPlayAudioQueue()
        {
            _queue = new SequenceExecutor<OtherAudioMessageViewModel>($"Auto play audio queue");
        }

        public void Start()
        {
            IsStarting = true;
        }

        public void Inqueue(OtherAudioMessageViewModel viewModel)
        {
            // Items arriving before Start or after Cancel are dropped, not held.
            if (IsStarting)
                _queue.Add(Execute, viewModel);
        }

        public void Cancel()
        {
            IsStarting = false;

            _queue.Cancel();
        }
        
        bool Execute(OtherAudioMessageViewModel arg)
        {
            try
            {
                // Any exception from the command is logged and swallowed, and true is returned
                // either way.
                arg.TouchCommand.Execute(true);
            }
            catch (Exception ex)
            { 
                Logger.WriteLineError($"Auto play audio failed {ex}");
            }

            return true;
        }
    }
}
