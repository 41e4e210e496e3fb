/*
 * Keeps one tab's observable Courses list in step with training-manager events while the tab is
 * active, placing each course view model by state rank and time. OnActiveChanged attaches and
 * detaches the handlers, so they run only while Active is true. Collection changes arrive off the
 * UI thread. The handler takes a lock, orders incoming courses with OrderCourses, and sends each
 * Remove or AddCourse to the main dispatcher, blocking on a ManualResetEvent until it has run.
 * Detail updates patch State and TeacherState of courses already listed, and after each batch
 * MyCreated tabs flag courses that are about to start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    public class CourseTabItemViewModel : AbstractCourseTabItemViewModel
    {
        /// <summary>
        /// Decides whether the early return in the collection handler applies, which flag foreign
        /// course view models get, and whether start-soon flags are set.
        /// </summary>
        public CourseFilter CourseFilter { get; }
        /// <summary>
        /// These states sort by start time descending and are grouped last; OrderCourses and
        /// AddCourse use this list to reverse sort and insert direction.
        /// </summary>
        private readonly List<CourseState> _endedAndOverdueCourseStates = new List<CourseState> { CourseState.HasEnded, CourseState.Overdue };
        /// <summary>
        /// Read once at construction; compared with TeacherId to tell the current account's own
        /// courses from others.
        /// </summary>
        private readonly string _accountId;
        /// <summary>
        /// Serializes whole collection-change batches so two batches cannot interleave their
        /// removals and insertions.
        /// </summary>
        private readonly object _coursesListLock = new object();
        /// <summary>
        /// Starts signalled. It is reset before each dispatcher call and set in that call's finally
        /// block, so WaitOne returns only after the UI-thread change has run, even if it throws.
        /// </summary>
        private readonly ManualResetEvent _manualResetEvent = new ManualResetEvent(true);

        public CourseTabItemViewModel(string actionDescription, CourseFilter courseFilter)
            : base(actionDescription)
        {
            var localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            _accountId = localDataManager.AccountId;
            CourseFilter = courseFilter;
        }

        protected override void OnActiveChanged()
        {
            base.OnActiveChanged();

            // Handlers are attached only while active and detached when inactive, so a hidden tab
            // gets no updates; each toggle pairs += with -= so events are not delivered twice.
            if (Active)
            {
                TrainingManager.AppliedCourseCollectionChanged += OnAppliedCourseCollectionChanged;
                TrainingManager.CourseDetailUpdated += OnCourseDetailUpdate;
            }
            else
            {
                TrainingManager.AppliedCourseCollectionChanged -= OnAppliedCourseCollectionChanged;
                TrainingManager.CourseDetailUpdated -= OnCourseDetailUpdate;
            }
        }

        /// <summary>
        /// Only patches courses already shown; updates for courses not in this tab's list are
        /// ignored. Lookups go through Invoke so Courses is read on the UI thread.
        /// </summary>
        private void OnCourseDetailUpdate(object sender, CourseDetailUpdateArgs e)
        {
            var courseId = e.CourseId;
            // Materialized once so Any and foreach share one enumeration of the source.
            var items = e.Items.ToList();

            if (items.Any())
            {
                foreach (var courseDetailItem in items)
                {
                    if (courseDetailItem.CourseDetailItemType == CourseDetailItemType.State)
                    {
                        var courseState = courseDetailItem.GetValue<CourseState>();
                        // Offline state updates are skipped, so this handler never moves a course
                        // to Offline.
                        if (courseState != CourseState.Offline)
                        {
                            AbstractCourseViewModel existCourse = null;
                            PlatformManager.MainDispatcher.Invoke(() =>
                            {
                                existCourse =
                                    (AbstractCourseViewModel)Courses.FirstOrDefault(c => c.Id == courseId);
                            });
                            
                            if (existCourse != null)
                            {
                                // The model changes at once on this thread, but the view model's
                                // State is set later through BeginInvoke, so the two can briefly
                                // differ.
                                existCourse.Course.State = courseState;

                                PlatformManager.MainDispatcher.BeginInvoke(() =>
                                {
                                    existCourse.State = courseState;
                                });
                            }
                        }
                    }

                    if (courseDetailItem.CourseDetailItemType == CourseDetailItemType.TeacherState)
                    {
                        var teacherState = courseDetailItem.GetValue<TeacherState>();

                        AbstractCourseViewModel existCourse = null;
                        PlatformManager.MainDispatcher.Invoke(() =>
                        {
                            existCourse =
                                (AbstractCourseViewModel)Courses.FirstOrDefault(c => c.Id == courseId);
                        });

                        if (existCourse != null)
                        {
                            // Only the model's TeacherState changes; no view model property is set
                            // here.
                            existCourse.Course.TeacherState = teacherState;
                        }
                    }
                }
            }
        }

        private void OnAppliedCourseCollectionChanged(object sender, CollectionChangedArgs<LocalCourse> args)
        {
            try
            {
                // If this is not the MyCreated tab and any added course is taught by the current
                // account, the whole batch is dropped, its removals included.
                if (CourseFilter != CourseFilter.MyCreated && args.AddedItems != null && args.AddedItems.Any(c => c.TeacherId == _accountId))
                {
                    return;
                }

                lock (_coursesListLock)
                {
                    if (args.RemovedItems != null)
                    {
                        foreach (var item in args.RemovedItems)
                        {
                            // Matched by Id only; removed items that this tab does not show are
                            // ignored.
                            var existedCourse = Courses.FirstOrDefault(c => c.Id == item.Id);
                            if (existedCourse != null)
                            {
                                _manualResetEvent.Reset();
                                PlatformManager.MainDispatcher.Invoke(() =>
                                {
                                    try
                                    {
                                        Courses.Remove(existedCourse);
                                    }
                                    finally
                                    {
                                        _manualResetEvent.Set();
                                    }
                                });

                                // Blocks this worker thread until the removal has run on the
                                // dispatcher, so removals finish before later insertions start.
                                _manualResetEvent.WaitOne();
                            }
                        }
                    }
                    if (args.AddedItems != null)
                    {
                        // Adding in sorted order means each AddCourse call finds its neighbours
                        // already placed; items whose Id is already listed are skipped.
                        foreach (var item in OrderCourses(args.AddedItems))
                        {
                            var existedCourse = Courses.FirstOrDefault(c => c.Id == item.Id);

                            if (existedCourse == null)
                            {
                                AbstractCourseViewModel viewModel;
                                // Own courses get a UsCourseViewModel. The teacher's avatar, and
                                // the name when it is empty, are then copied from the current
                                // account detail onto the model after the view model is built.
                                if (item.TeacherId == _accountId)
                                {
                                    viewModel = new UsCourseViewModel(item);

                                    var accountManager = AppManager.Instance.GetManager<IAccountManager>();
                                    item.Teacher.SmallAvatar = accountManager.CurrentAccountDetail.SmallAvatar;
                                    if (string.IsNullOrEmpty(item.Teacher.Name))
                                    {
                                        item.Teacher.Name = accountManager.CurrentAccountDetail.DisplayName;
                                    }
                                }
                                else
                                {
                                    // The second argument is true only on the Subscribed tab.
                                    viewModel = new OtherCourseViewModel(item, CourseFilter == CourseFilter.Subscribed);
                                }
                                _manualResetEvent.Reset();
                                PlatformManager.MainDispatcher.Invoke(() =>
                                {
                                    try
                                    {
                                        AddCourse(viewModel);
                                    }
                                    finally
                                    {
                                        _manualResetEvent.Set();
                                    }
                                });

                                _manualResetEvent.WaitOne();
                            }
                        }
                    }

                    // Runs after every batch, even one with nothing added or removed, while the
                    // lock is still held.
                    UpdateCoursesStateString();
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed; courses already removed or inserted earlier
                // in the batch stay that way.
                Logger.WriteLineError(string.Format("load couse failed:{0}", ex));
            }
        }

        /// <summary>
        /// Only MyCreated tabs are touched. A course is flagged when it is NotStarted, has
        /// ApplyState Passed and starts within five minutes of now; a start time already past also
        /// matches because the difference is negative. E.g. start 10:03, now 10:00 gives 3 minutes,
        /// so it is flagged. Flags are never cleared here.
        /// </summary>
        private void UpdateCoursesStateString()
        {
            if (CourseFilter == CourseFilter.MyCreated)
            {
                var willBeStartCourses = Courses.OfType<AbstractCourseViewModel>().Where(
                           c => c.State == CourseState.NotStarted && c.ApplyState == ApplyState.Passed && c.StarTime - DateTime.Now <= TimeSpan.FromMinutes(5));

                foreach (var course in willBeStartCourses)
                {
                    course.CourseStateString = "CourseCanBeStarted";
                }
            }
        }

        /// <summary>
        /// Non-ended courses come first, by rank, then earlier start time, then creation time.
        /// HasEnded and Overdue follow, HasEnded first, with the latest start first. HasCancelled
        /// (rank 8) and unknown states (999) stay in the first group, so they still come before
        /// ended courses.
        /// </summary>
        private IEnumerable<LocalCourse> OrderCourses(IEnumerable<LocalCourse> courses)
        {
            var orderedCourses =
                      courses.Where(c => !_endedAndOverdueCourseStates.Contains(c.State)).OrderBy(c => GetCourseOrder(c.State)).ThenBy(c => c.StarTime).ThenBy(c => c.CreateTime);
            var endedAndOverdueOrderedCourses =
                      courses.Where(c => _endedAndOverdueCourseStates.Contains(c.State)).OrderBy(c => GetCourseOrder(c.State)).ThenByDescending(c => c.StarTime).ThenBy(c => c.CreateTime);

            return orderedCourses.Concat(endedAndOverdueOrderedCourses);
        }

        /// <summary>
        /// Display rank: Started 0, Offline 1, Approved 2, NoApproval 3, RejectApproval 4,
        /// NotStarted 5, HasEnded 6, Overdue 7, HasCancelled 8; any other value sorts last with
        /// 999.
        /// </summary>
        private int GetCourseOrder(CourseState State)
        {
            switch (State)
            {
                case CourseState.NotStarted:
                    return 5;
                case CourseState.Started:
                    return 0;
                case CourseState.HasEnded:
                    return 6;
                case CourseState.HasCancelled:
                    return 8;
                case CourseState.Overdue:
                    return 7;
                case CourseState.Offline:
                    return 1;
                case CourseState.Approved:
                    return 2;
                case CourseState.RejectApproval:
                    return 4;
                case CourseState.NoApproval:
                    return 3;
            }

            return 999;
        }

        /// <summary>
        /// Runs on the UI thread and relies on Courses already being grouped by state rank and
        /// sorted within each group, as OrderCourses produces.
        /// </summary>
        private void AddCourse(AbstractCourseViewModel courseViewModel)
        {
            // Snapshot of the list; in the final branch, positions in this snapshot serve as
            // insert indexes into Courses.
            var existedCourses = Courses.OfType<AbstractCourseViewModel>().ToList();

            // First looks for exact ties: courses with the same state and the same start time,
            // sorted by creation time.
            var sameStateNextAndSameStartTimeExistedCourses = existedCourses.Where(c => c.State == courseViewModel.State && c.StarTime == courseViewModel.StarTime).OrderBy(c => c.CreateTime).ToList();
            if (sameStateNextAndSameStartTimeExistedCourses.Any())
            {
                // This is the first tie created after the new course. The new course goes just
                // before it in ascending groups, or just after it in ended and overdue groups.
                var sameStateAndSameStartCourseViewModelNextExistedCourse = sameStateNextAndSameStartTimeExistedCourses.FirstOrDefault(c => c.CreateTime > courseViewModel.CreateTime);

                if (sameStateAndSameStartCourseViewModelNextExistedCourse == null)
                {
                    // No tie was created later, so the new course goes next to the newest tie:
                    // after it in ascending groups, before it in ended and overdue ones.
                    var index = Courses.IndexOf(sameStateNextAndSameStartTimeExistedCourses.Last());
                    if (_endedAndOverdueCourseStates.Contains(courseViewModel.State))
                    {
                        Courses.Insert(index, courseViewModel);
                    }
                    else
                    {
                        Courses.Insert(index + 1, courseViewModel);
                    }
                }
                else
                {
                    var index = Courses.IndexOf(sameStateAndSameStartCourseViewModelNextExistedCourse);

                    if (_endedAndOverdueCourseStates.Contains(courseViewModel.State))
                    {
                        Courses.Insert(index + 1, courseViewModel);
                    }
                    else
                    {
                        Courses.Insert(index, courseViewModel);
                    }
                }

                return;
            }

            // No tie exists, so this checks whether the state's group exists at all.
            var sameSateNearestLeftExistedCourse = existedCourses.FirstOrDefault(c => c.State == courseViewModel.State);
            if (sameSateNearestLeftExistedCourse == null)
            {
                // The group is absent, so the course is inserted at the count of courses in all
                // earlier-ranked states, which is where its group would begin. E.g. with 2 Started
                // and 1 Offline shown, a new Approved course goes at index 3. HasCancelled and
                // unlisted states have no case here and are not inserted.
                switch (courseViewModel.State)
                {
                    case CourseState.Started:
                        Courses.Insert(0, courseViewModel);
                        break;
                    case CourseState.Offline:
                        var leftOffsetCount = existedCourses.Count(c => c.State == CourseState.Started);
                        Courses.Insert(leftOffsetCount, courseViewModel);
                        break;
                    case CourseState.Approved:
                        leftOffsetCount =
                            existedCourses.Count(c => c.State == CourseState.Started || c.State == CourseState.Offline);
                        Courses.Insert(leftOffsetCount, courseViewModel);
                        break;
                    case CourseState.NoApproval:
                        leftOffsetCount = existedCourses.Count(c => c.State == CourseState.Started ||
                                                                    c.State == CourseState.Offline ||
                                                                    c.State == CourseState.Approved);
                        Courses.Insert(leftOffsetCount, courseViewModel);
                        break;
                    case CourseState.RejectApproval:
                        leftOffsetCount = existedCourses.Count(c => c.State == CourseState.Started ||
                                                                    c.State == CourseState.Offline ||
                                                                    c.State == CourseState.Approved ||
                                                                    c.State == CourseState.NoApproval);
                        Courses.Insert(leftOffsetCount, courseViewModel);
                        break;
                    case CourseState.NotStarted:
                        leftOffsetCount = existedCourses.Count(c => c.State == CourseState.Started ||
                                                                    c.State == CourseState.Offline ||
                                                                    c.State == CourseState.Approved ||
                                                                    c.State == CourseState.NoApproval ||
                                                                    c.State == CourseState.RejectApproval);
                        Courses.Insert(leftOffsetCount, courseViewModel);
                        break;
                    case CourseState.HasEnded:
                        leftOffsetCount = existedCourses.Count(c => c.State == CourseState.Started ||
                                                                    c.State == CourseState.Offline ||
                                                                    c.State == CourseState.Approved ||
                                                                    c.State == CourseState.NoApproval ||
                                                                    c.State == CourseState.RejectApproval ||
                                                                    c.State == CourseState.NotStarted);
                        Courses.Insert(leftOffsetCount, courseViewModel);
                        break;
                    case CourseState.Overdue:
                        leftOffsetCount = existedCourses.Count(c => c.State == CourseState.Started ||
                                                                    c.State == CourseState.Offline ||
                                                                    c.State == CourseState.Approved ||
                                                                    c.State == CourseState.NoApproval ||
                                                                    c.State == CourseState.RejectApproval ||
                                                                    c.State == CourseState.NotStarted ||
                                                                    c.State == CourseState.HasEnded);
                        Courses.Insert(leftOffsetCount, courseViewModel);
                        break;
                }
            }
            else
            {
                AbstractCourseViewModel leftCourseViewModel;
                if (_endedAndOverdueCourseStates.Contains(courseViewModel.State))
                {
                    // Ended and overdue groups run latest start first. The left neighbour is
                    // therefore the same-state course with the smallest start time still later
                    // than the new one; ties go to the latest created.
                    leftCourseViewModel = existedCourses.OrderByDescending(c => c.StarTime).ThenBy(c => c.CreateTime).LastOrDefault(
                        c => c.State == courseViewModel.State && c.StarTime > courseViewModel.StarTime);
                }
                else
                {
                    // In ascending groups the left neighbour is the same-state course with the
                    // largest start time before the new one. E.g. a group starting at 9:00, 10:00
                    // and 12:00 plus a new 11:00 course gives neighbour 10:00, and the course is
                    // inserted right after it.
                    leftCourseViewModel = existedCourses.OrderBy(c => c.StarTime).ThenBy(c => c.CreateTime).LastOrDefault(c => c.State == courseViewModel.State && c.StarTime < courseViewModel.StarTime);
                }

                var index = 0;
                if (leftCourseViewModel != null)
                {
                    index = existedCourses.IndexOf(leftCourseViewModel) + 1;
                }
                else
                {
                    // With no left neighbour, the new course opens its group, taking the index of
                    // the first course in that state.
                    index = existedCourses.IndexOf(existedCourses.FirstOrDefault(c => c.State == courseViewModel.State));
                }

                Courses.Insert(index, courseViewModel);
            }
        }
    }
}
