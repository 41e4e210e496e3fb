/*
 * Keeps a pending list of courses to remind about and a list of courses already reminded, with one
 * lock guarding both. Callers feed the latest course list through ChangeNeedRemindCourses and drop
 * single courses with RemoveCourse. A periodic caller passes the current time to OnCheckCourses.
 * On a thread-pool task, that method picks pending courses that are running or within five minutes
 * of their start. It raises CourseWillStarted with them and moves them to the reminded list, so a
 * course is reported once unless the raise throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    /// <summary>
    ///   课程开始提醒
    /// </summary>
    public class CourseStartRemind : IDisposable
    {
        /// <summary>
        /// Courses still waiting for a reminder; a course leaves it when reminded, when removed by
        /// Id, or when it is absent from the latest list.
        /// </summary>
        private readonly List<LocalCourse> _needRemindCourses;
        /// <summary>
        /// Courses already reported; the Except call in ChangeNeedRemindCourses uses it to keep
        /// them from being queued again.
        /// </summary>
        private readonly List<LocalCourse> _hasRemindCourses;
        private readonly PluginType _pluginType;
        /// <summary>
        /// Serializes every method that touches the two lists, since OnCheckCourses runs on a
        /// worker thread.
        /// </summary>
        private readonly object _locker = new object();

        public CourseStartRemind(PluginType type)
        {
            _needRemindCourses = new List<LocalCourse>();
            _hasRemindCourses = new List<LocalCourse>();
            _pluginType = type;
        }

        public event EventHandler<IEnumerable<LocalCourse>> CourseWillStarted;

        /// <summary>
        ///  增加/修改需要提醒的课程
        /// </summary>
        /// <param name="courses"></param>
        public void ChangeNeedRemindCourses(IList<LocalCourse> courses)
        {
            lock (_locker)
            {
                //添加需要提醒课程
                var newCourses = courses.Except(_hasRemindCourses).ToList();

                // Except first drops courses equal to one already reminded, under LocalCourse's
                // own equality. Only courses whose Id is not already pending and whose state is
                // NotStarted or Started are then added, so other states and repeated Ids are
                // ignored.
                var ids = _needRemindCourses.Select(c => c.Id);
                //未开始的课程
                var needAddColses = newCourses.Where(c => !ids.Contains(c.Id) && (c.State == CourseState.NotStarted || c.State == CourseState.Started)).ToList();
                if (needAddColses.Any())
                {
                    _needRemindCourses.AddRange(needAddColses);
                }

                // 修改课程
                var newIds = courses.Select(c => c.Id);
                // Pending courses whose Id is missing from the incoming list are dropped, so an
                // empty list clears everything pending. ToList copies them first, because removing
                // from _needRemindCourses while this lazy query still enumerates it would throw.
                var needModifyCourses = _needRemindCourses.Where(c => !newIds.Contains(c.Id));
                var courseses = needModifyCourses.ToList();
                if (courseses.Any())
                {
                    courseses.ForEach(c => _needRemindCourses.Remove(c));
                }
            }
        }

        public void RemoveCourse(string courseId)
        {
            lock (_locker)
            {
                // Matches by Id and removes only the first match; unknown Ids are ignored.
                var course = _needRemindCourses.FirstOrDefault(c => c.Id == courseId);
                if (course != null)
                {
                    _needRemindCourses.Remove(course);
                }
            }
        }

        public void OnCheckCourses(DateTime now)
        {
            // Returns at once; the check runs later on a thread-pool task that takes the same lock
            // as the other methods.
            Task.Run(() =>
            {
                lock (_locker)
                {
                    try
                    {
                        //需要设置本地时间，课程中的时间都是和前台是一致的
                        if (ClientPluginContainer.AvailablePlugins.FirstOrDefault(c => c.Type == _pluginType) == null)
                        {
                            // While no available plugin matches this instance's plugin type,
                            // nothing is raised and pending courses stay for a later check.
                            return;
                        }
                        var startCourses = new List<LocalCourse>();
                        foreach (var course in _needRemindCourses)
                        {
                            // Course times are local, so now is converted; a Local value is
                            // unchanged and a Utc value is shifted.
                            if (IsTimesUp(course, now.ToLocalTime()))
                            {
                                startCourses.Add(course);
                            }
                        }

                        if (startCourses.Any())
                        {
                            // Handlers run on the worker thread while the lock is held. If a
                            // handler throws, the catch below skips the move to the reminded list,
                            // so the same courses are raised again on the next check.
                            CourseWillStarted?.Invoke(this, startCourses);
                            startCourses.ForEach(t => _needRemindCourses.Remove(t));
                            _hasRemindCourses.AddRange(startCourses);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.WriteLineError($"Check Course StartTime Fail:{e}");
                    }
                }
            });
        }

        /// <summary>
        /// True when now lies inside [start, start + Duration minutes] inclusive, or within five
        /// minutes either side of start. With start 10:00 and Duration 45: 9:56 true, 9:54 false,
        /// 10:45 true, 10:46 false.
        /// </summary>
        private bool IsTimesUp(LocalCourse course, DateTime now)
        {
            //计算时间
            var startTime = course.StarTime;
            var duration = course.Duration;
            var timeSpan = startTime.AddMinutes(duration);

            if (DateTime.Compare(now, startTime) >= 0 && DateTime.Compare(now, timeSpan) <= 0)
            {
                //课程已经开始
                return true;
            }

            // Comparing raw Ticks ignores DateTimeKind, and Duration() makes the gap absolute, so
            // five minutes before or after start both count.
            var startTimeSpan = new TimeSpan(startTime.Ticks);
            var nowTimeSpan = new TimeSpan(now.Ticks);
            var subtract = startTimeSpan.Subtract(nowTimeSpan).Duration();
            if (subtract.TotalMinutes <= 5)
            {
                //5分钟之内有课程开始
                return true;
            }
            return false;
        }

        public void Dispose()
        {
            // Clears both lists but leaves CourseWillStarted subscribers attached; a check queued
            // afterwards finds nothing pending.
            _needRemindCourses?.Clear();
            _hasRemindCourses?.Clear();
        }
    }
}
