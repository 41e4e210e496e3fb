/*
 * A push stream whose every live-state change first runs the base handling and then reports the
 * change to the training manager's TeacherLive through ChangeCourseLiveActiveAsync, passing this
 * stream. Failures are logged, not thrown.
 */
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public class CoursePushLive : PushLive
    {
        /// <summary>
        /// Because this is async void, OnIsLiveChanged returns before the report finishes and
        /// cannot catch its errors. The catch here is the only place a failed report is seen.
        /// </summary>
        protected async void NotifyLiveActive()
        {
            try
            {
                await AppManager.Instance.GetManager<ITrainingManager>().TeacherLive.ChangeCourseLiveActiveAsync(this);
            }
            catch (System.Exception ex)
            {
                Logger.WriteLineError($"NotifyLiveActive {ex}");
            }
        }

        protected override void OnIsLiveChanged()
        {
            try
            {
                base.OnIsLiveChanged();
                // Runs after base.OnIsLiveChanged, so TeacherLive sees the stream after its own
                // start or stop has already happened.
                NotifyLiveActive();
            }
            catch (System.Exception ex)
            {
                Logger.WriteLineError($"Start live {LiveUrl} error:{ex}");
            }
        }
    }
}
