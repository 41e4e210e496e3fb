/*
 * Hands course view models to a single shared sequence executor, which calls their poster update
 * and logs any exception. Callers reach the lazily created instance, enqueue view models, and can
 * cancel the executor's work.
 */
using System;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities.Executors;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    internal class UpdatePoseterQueue
    {
        private readonly SequenceExecutor<AbstractCourseViewModel> _executor;

        private static UpdatePoseterQueue _instance;

        public static UpdatePoseterQueue Instance => _instance ?? (_instance = new UpdatePoseterQueue());

        private UpdatePoseterQueue()
        {
            _executor = new SequenceExecutor<AbstractCourseViewModel>("update poster queue");
        }

        public void Enqueue(AbstractCourseViewModel viewModel)
        {
            _executor.Add(Execute, viewModel);
        }

        public void Cancel()
        {
            // Cancel is only passed on while the executor reports at least one worker.
            if (_executor.WorkerCount > 0)
                _executor.Cancel();
        }

        private bool Execute(AbstractCourseViewModel arg)
        {
            // Errors are logged instead of reaching the executor, and true is returned either way.
            try
            {
                arg.UpdatePoster();
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"update poster queue error {e}");
            }
            return true;
        }
    }
}
