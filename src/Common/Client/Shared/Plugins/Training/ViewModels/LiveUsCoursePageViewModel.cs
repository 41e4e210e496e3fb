/*
 * Drives the teacher's live-course page around the TeacherLive model. It reacts to changes of the
 * model's current course and manages the start countdown, the course start, the member list and
 * the ways of closing the page. When a course is set, the OnCurrentCourseChanged hook subscribes
 * to the manager's member-collection and device-config-finished events and starts a one-shot timer
 * to the scheduled start. The OnCurrentCourseChanging hook undoes these and resets the UI. Members
 * changes only through collection-change events, while search and paging just ask the manager to
 * reload. On success, leaving and finishing clear the model's CurrentCourse before raising the
 * base close request.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client.Enums;
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Training;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Training.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
  using System.Timers;

  internal class LiveUsCoursePageViewModel : AbstractCourseLivePageViewModel, ILiveUsCoursePageViewModel
  {
    /// <summary>
    /// A one-shot countdown to the scheduled start. It is null whenever no countdown runs, and
    /// StartCountDown relies on that to avoid creating a second timer.
    /// </summary>
    private Timer _timer;
    private bool _isStart;
    /// <summary>
    /// Taken from TrainingManager.TeacherLive once, at construction. CurrentCourse and
    /// EnableNewMessageNote are read and written through it.
    /// </summary>
    private readonly TeacherLive _model;
    private bool _enableNewMessageNote;

    public ButtonCommand FinishCourseCommand { get; }

    public ButtonCommand LeaveCourseCommand { get; }

    public ButtonCommand AdvanceStartCommand { get; }

    public bool HasEnded { get; set; }

    public bool IsStarted
    {
      get
      {
        return _isStart;
      }
      set
      {
        if (_isStart != value)
        {
          _isStart = value;
          OnPropertyChanged(() => IsStarted);
        }
      }
    }

    public ObservableCollection<LiveUsCourseMemberViewModel> Members { get; private set; }

    public ButtonCommand ForbidSpeakingForAllCommand { get; }

    public ButtonCommand CancelForbidSpeakingForAllCommand { get; }

    public DeviceConfigViewModel DeviceConfigViewModel { get; }

    public ButtonCommand ShowAudioConfigCommand { get; }

    public ButtonCommand ShowCameraConfigCommand { get; }

    public ButtonCommand ShowTerminalConfigCommand { get; }

    public ButtonCommand StartCourseCommand { get; }

    public PrimarySearchBarViewModel SearchViewModel { get; private set; }

    /// <summary>
    /// There is no local backing field; the value lives on the model and is compared there before a
    /// notification is raised.
    /// </summary>
    public bool EnableNewMessageNote
    {
      get
      {
        return _model.EnableNewMessageNote;
      }
      set
      {
        if (_model.EnableNewMessageNote != value)
        {
          _model.EnableNewMessageNote = value;
          OnPropertyChanged(() => EnableNewMessageNote);
        }
      }
    }

    public LiveUsCoursePageViewModel()
    {
      _model = TrainingManager.TeacherLive;
      PlatformManager.DeviceManager.UpdateTrainingDevices();

      ForbidSpeakingForAllCommand = new ButtonCommand(ForbidSpeakingForAll, "NoSpeakingAll", null);
      CancelForbidSpeakingForAllCommand = new ButtonCommand(CancelForbidSpeakingForAll, "CancelNoSpeaking", null);

      Members = new ObservableCollection<LiveUsCourseMemberViewModel>();

      FinishCourseCommand = new ButtonCommand((o) =>
      {
        OnClosedRequest();
      }, "FinishCourse", null);

      LeaveCourseCommand = new ButtonCommand(LeaveCourse, "LeaveCourse", null);
      AdvanceStartCommand = new ButtonCommand(StartCourseInAdvance, "StartCourse", null);
      DeviceConfigViewModel = new DeviceConfigViewModel();

      // Both FirstOrDefault and the as cast yield null, so SpeakerVolume stays null if no option
      // is described as SpeakerVolume or if it has another type.
      SpeakerVolume = DeviceConfigViewModel.AudioSettingViewModel.Options.FirstOrDefault(s => s.Description == "SpeakerVolume") as RangeIntOptionViewModel;
      SearchViewModel = new PrimarySearchBarViewModel(OnSearch);

      ShowAudioConfigCommand = new ButtonCommand(ShowAudioConfigPage, "", null);
      ShowCameraConfigCommand = new ButtonCommand(ShowCameraConfigPage, "", null);
      ShowTerminalConfigCommand = new ButtonCommand(ShowTerminalConfigPage, "", null);
      // Stays hidden until StartCourseAsync gets CourseResult.Fail. OnStartCourse hides it again
      // before it retries.
      StartCourseCommand = new ButtonCommand(OnStartCourse, "StartCourse", null) { IsVisible = false };
      // StartCourseAsync selects the first entry on success, so putting Screen first decides which
      // feed goes live.
      Lives = new List<LiveViewModel>
      {
        new LiveViewModel(_model.Screen) { Description="Screen" },
        new LiveViewModel(_model.Camera) { Description="Camera", DisableDescription="CameraLiveDisableDescription" },
        new LiveViewModel(_model.Terminal) { Description="Terminal", DisableDescription="TerminalLiveDisableDescription" },
      };

      // This subscription lasts for the life of the view model and is removed in DoDispose.
      _model.CurrentCourseChanged += OnCurrentCourseChanged;
    }

    /// <summary>
    /// On success it stops the countdown so OnTimesUp won't fire later, and it swaps the
    /// advance-start button for finish and leave. It also sets HasStartInAdvance so StartCountDown
    /// won't arm a timer for this course again. A false result changes nothing.
    /// </summary>
    private async void StartCourseInAdvance(object obj)
    {
      if (await TrainingManager.StartCourseInAdvance(CurrentCourse.Id))
      {
        StopCountDown();
        FinishCourseCommand.IsVisible = true;
        LeaveCourseCommand.IsVisible = true;
        AdvanceStartCommand.IsVisible = false;
        _model.CurrentCourse.HasStartInAdvance = true;
      }
    }

    private async void LeaveCourse(object obj)
    {
      try
      {
        if (await TrainingManager.TeacherLeaveCourseAsync())
        {
          // The assignment runs on a thread-pool thread, so whatever it triggers runs off the
          // calling thread. The course-change hooks marshal their UI work through
          // MainDispatcher.Invoke.
          await Task.Run(() =>
          {
            _model.CurrentCourse = null;
          });
          base.OnClosedRequest();
        }
        else
        {
          UiManager.ShowHintMessage("LeaveCourseFail");
        }
      }
      catch (Exception ex)
      {
        Logger.WriteLineError($"Leave course {_model.CurrentCourse.Id} error {ex}");
      }
      finally
      {
        // Mic playback stops on every outcome, whether the leave succeeded, failed or threw.
        PlatformManager.DeviceManager.StopPlayMic();
      }
    }

    /// <summary>
    /// Attached only while a course is set, so finishing device configuration starts the current
    /// course.
    /// </summary>
    private void OnDeviceConfigFinished(object sender, EventArgs e)
    {
      StartCourseAsync();
    }

    private void OnCurrentCourseChanged(object sender, EventArgs e)
    {
      // Copies the model's course into the base CurrentCourse, which drives the course-change
      // hooks below.
      CurrentCourse = _model.CurrentCourse;
      DeviceConfigViewModel.NextConfigCommand.Description = "Next";
    }

    private void OnStartCourse(object obj)
    {
      StartCourseCommand.IsVisible = false;
      StartCourseAsync();
    }

    /// <summary>
    /// Only Success and Fail are handled; any other result does nothing. IsBusy is cleared in
    /// finally, even though this method never sets it.
    /// </summary>
    private async void StartCourseAsync()
    {
      try
      {
        var info = await TrainingManager.TeacherLive.StartCourseAsync(ChannelDescription.DeskChannel);
        switch (info.Result)
        {
          case CourseResult.Success:
            {
              // Lives is filled in the constructor, so the null check covers only an emptied list.
              var screenLive = Lives.FirstOrDefault();
              if (screenLive == null)
              {
                return;
              }

              PlatformManager.MainDispatcher.Invoke(() =>
              {
                SelectedLive = screenLive;
                SelectedLive.IsLive = true;
              });
            }
            break;
          case CourseResult.Fail:
            {
              PlatformManager.MainDispatcher.Invoke(() =>
              {
                StartCourseCommand.IsVisible = true;
              });
            }
            break;
        }
      }
      catch (Exception ex)
      {
        Logger.WriteLineError($"Start course {_model.CurrentCourse?.Id} error {ex}");
      }
      finally
      {
        IsBusy = false;
      }
    }

    /// <summary>
    /// Each config page wraps the matching settings section of the shared DeviceConfigViewModel.
    /// </summary>
    private async void ShowAudioConfigPage(object obj)
    {
      var page = new DeviceConfigPageViewModel(DeviceConfigViewModel.AudioSettingViewModel);
      await UiManager.ShowPageAsync<IDeviceConfigPageViewModel>(page);
    }

    private async void ShowCameraConfigPage(object obj)
    {
      var page = new DeviceConfigPageViewModel(DeviceConfigViewModel.CameraSettingViewModel);
      await UiManager.ShowPageAsync<IDeviceConfigPageViewModel>(page);
    }

    private async void ShowTerminalConfigPage(object obj)
    {
      var page = new DeviceConfigPageViewModel(DeviceConfigViewModel.TerminalSettingViewModel);
      await UiManager.ShowPageAsync<IDeviceConfigPageViewModel>(page);
    }

    private async void CancelForbidSpeakingForAll(object obj)
    {
      try
      {
        // The server is called only if at least one loaded member is muted. It then passes true
        // with no student id, and on success clears the flag on every loaded member locally.
        if (Members.Any(m => m.IsNoSpeaking))
        {
          // If no course is set, the ?. operator sends a null chat table id.
          if (await TrainingManager.SetStudentStateAsync(_model.CurrentCourse?.ChatTableId, SpeakingState.Normal, true))
          {
            UpdateMemberIsNoSpeaking(false);
          }
          else
          {
            UiManager.ShowHintMessage("CancelNoSpeakingFailed");
          }
        }
      }
      catch (Exception ex)
      {
        Logger.WriteLineError($"Cancel forbid speaking for all error {ex}");
      }
    }

    private async void ForbidSpeakingForAll(object obj)
    {
      try
      {
        // Mirrors the cancel case: it acts only if at least one loaded member can still speak.
        if (Members.Any(m => !m.IsNoSpeaking))
        {
          if (await TrainingManager.SetStudentStateAsync(_model.CurrentCourse?.ChatTableId, SpeakingState.NoSpeaking, true))
          {
            UpdateMemberIsNoSpeaking(true);
          }
          else
          {
            UiManager.ShowHintMessage("NoSpeakingFailed");
          }
        }
      }
      catch (Exception ex)
      {
        Logger.WriteLineError($"Forbid speaking for all error {ex}");
      }
    }

    /// <summary>
    /// Going through the member property updates each Student and raises notifications. The setter
    /// guard skips members that already hold the value.
    /// </summary>
    private void UpdateMemberIsNoSpeaking(bool value)
    {
      foreach (var member in Members)
      {
        member.IsNoSpeaking = value;
      }
    }

    protected override async void OnClosedRequest()
    {
      try
      {
        // A course that is not Started closes without a prompt. For a started one, Yes finishes
        // the course, Minimized leaves it, and any other answer leaves the page open.
        if (_model.CurrentCourse.State != CourseState.Started)
        {
          await Task.Run(() =>
          {
            _model.CurrentCourse = null;
          });
          base.OnClosedRequest();
          PlatformManager.DeviceManager.StopPlayMic();
          return;
        }
        // The cached instance of this page is passed to the message box.
        MessageBoxResult result = UiManager.ShowMessageBox("Warning", "CloseCourseWindowMsg", MessageBoxButtonEnum.YesNoMinimized, UiManager.GetCachedPage(typeof(ILiveUsCoursePageViewModel)));
        switch (result)
        {
          case MessageBoxResult.Yes:
            {
              try
              {
                IsBusy = true;
                var r = await TrainingManager.TeacherLive.FinishCourseAsync(_model.CurrentCourse.Id);
                if (r == CourseResult.Success)
                {
                  await Task.Run(() =>
                  {
                    _model.CurrentCourse = null;
                  });
                  base.OnClosedRequest();
                  return;
                }
                // Results other than Success and Fail are shown by their enum name.
                UiManager.ShowHintMessage(r == CourseResult.Fail ? "FinishCourseFailed" : r.ToString());
              }
              catch (Exception ex)
              {
                Logger.WriteLineError($"Finish course {_model.CurrentCourse.Id} error {ex}");
              }
              finally
              {
                IsBusy = false;
                PlatformManager.DeviceManager.StopPlayMic();
              }
            }
            break;
          case MessageBoxResult.Minimized:
            {
              try
              {
                IsBusy = true;
                if (await TrainingManager.TeacherLeaveCourseAsync())
                {
                  await Task.Run(() =>
                  {
                    _model.CurrentCourse = null;
                  });
                  base.OnClosedRequest();
                }
                else
                {
                  UiManager.ShowHintMessage("LeaveCourseFail");
                }
              }
              catch (Exception ex)
              {
                Logger.WriteLineError($"Leave course {_model.CurrentCourse.Id} error {ex}");
              }
              finally
              {
                IsBusy = false;
                PlatformManager.DeviceManager.StopPlayMic();
              }
            }
            break;
        }
      }
      catch (Exception ex)
      {
        Logger.WriteLineError("LiveUsCoursePageViewModel OnClosedRequest ex：" + ex);
      }
    }

    /// <summary>
    /// CurrentCourse is cleared only after this instance has unsubscribed from
    /// CurrentCourseChanged, so its own handler does not react to the reset.
    /// </summary>
    protected override void DoDispose()
    {
      try
      {
        StopCountDown();
        TrainingManager.TeacherLive.DeviceConfigFinished -= OnDeviceConfigFinished;
        TrainingManager.OnMembersCollectionChanged -= OnMembersCollectionChanged;
        foreach (var live in Lives)
        {
          live.Dispose();
        }
        ChatArea?.Dispose();
        DeviceConfigViewModel.Dispose();
        _model.CurrentCourseChanged -= OnCurrentCourseChanged;
        _model.CurrentCourse = null;
      }
      catch (Exception ex)
      {
        Logger.WriteLineError("LiveUsCoursePageViewModel DoDispose ex：" + ex);
      }
    }

    /// <summary>
    /// The fetch happens only while the list is empty. The returned data is not used here; Members
    /// is filled only through OnMembersCollectionChanged.
    /// </summary>
    public async void GetCourseMembers()
    {
      try
      {
        IsBusy = true;
        if (!Members.Any())
        {
          await TrainingManager.GetCourseMembersByTeacherAsync(_model.CurrentCourse.Id, SearchViewModel.SearchBarText);
        }
      }
      catch (Exception ex)
      {
        Logger.WriteLineError($"Get course {_model.CurrentCourse.Id} mebmers error {ex}");
      }
      finally
      {
        IsBusy = false;
      }
    }

    /// <summary>
    /// Unlike GetCourseMembers, this has no empty check, so it runs whenever it is called with the
    /// current search text.
    /// </summary>
    public async void GetMoreCourseMembers()
    {
      try
      {
        IsBusy = true;
        await TrainingManager.GetMoreCourseMembersByTeacherAsync(_model.CurrentCourse.Id, SearchViewModel.SearchBarText);
      }
      catch (Exception ex)
      {
        Logger.WriteLineError($"Get more course {_model.CurrentCourse.Id} mebmers error {ex}");
      }
      finally
      {
        IsBusy = false;
      }
    }

    /// <summary>
    /// Removals are handled before additions, and both are matched by StudentId. For example, with
    /// members {A, B}, an event that removes B and adds B and C gives {A, new B, C}. An added id
    /// that is already present is skipped, so repeats do not duplicate rows.
    /// </summary>
    private void OnMembersCollectionChanged(object sender, CollectionChangedArgs<Student> e)
    {
      try
      {
        foreach (Student removedItem in e.RemovedItems)
        {
          LiveUsCourseMemberViewModel member = Members.FirstOrDefault(m => m.Id == removedItem.StudentId);
          if (member != null)
          {
            Members.Remove(member);
          }
        }
        foreach (Student addedItem in e.AddedItems)
        {
          LiveUsCourseMemberViewModel member = Members.FirstOrDefault(m => m.Id == addedItem.StudentId);
          if (member == null)
          {
            Members.Add(new LiveUsCourseMemberViewModel(addedItem, _model.CurrentCourse.Id, _model.CurrentCourse.ChatTableId));
          }
        }
      }
      catch (Exception ex)
      {
        Logger.WriteLineError($"Course {_model.CurrentCourse.Id} members collection updated error {ex}");
      }
    }

    /// <summary>
    /// Always reloads from the manager with the new text, even when Members already has items.
    /// </summary>
    private async void OnSearch()
    {
      try
      {
        IsBusy = true;
        string searchText = SearchViewModel.SearchBarText;
        await TrainingManager.GetCourseMembersByTeacherAsync(_model.CurrentCourse.Id, searchText);
      }
      catch (Exception ex)
      {
        Logger.WriteLineError($"Search course {_model.CurrentCourse.Id} members error {ex}");
      }
      finally
      {
        IsBusy = false;
      }
    }

    /// <summary>
    /// These subscriptions are paired with the removals in OnCurrentCourseChanging and DoDispose.
    /// The title, ended flag and chat area are set on the UI thread.
    /// </summary>
    protected override void OnCurrentCourseChanged()
    {
      if (CurrentCourse != null)
      {
        StartCountDown(CurrentCourse);

        TrainingManager.TeacherLive.DeviceConfigFinished += OnDeviceConfigFinished;
        TrainingManager.OnMembersCollectionChanged += OnMembersCollectionChanged;
        PlatformManager.MainDispatcher.Invoke(() =>
        {
          Title = CurrentCourse.Name;
          HasEnded = CurrentCourse.State == CourseState.HasEnded;
          SetChatArea(CurrentCourse);
        });
      }
    }

    /// <summary>
    /// Members is cleared so the next course's list is rebuilt from collection-change events. The
    /// start button is hidden and IsStarted is reset.
    /// </summary>
    protected override void OnCurrentCourseChanging()
    {
      if (CurrentCourse != null)
      {
        StopCountDown();
        TrainingManager.OnMembersCollectionChanged -= OnMembersCollectionChanged;
        TrainingManager.TeacherLive.DeviceConfigFinished -= OnDeviceConfigFinished;
        PlatformManager.MainDispatcher.Invoke(() =>
        {
          ChatArea?.Dispose();
          StartCourseCommand.IsVisible = false;
          DeviceConfigViewModel.Refresh();
          Members.Clear();
          IsFullScreen = false;
          IsStarted = false;
        });
      }
    }

    private void StartCountDown(LocalCourse course)
    {
      // A timer is armed only if none exists, the course was not started in advance, and its start
      // is in the future. For example, a StarTime 90 seconds ahead gives an Interval of 90000 ms
      // that fires once, because AutoReset is false.
      if (_timer == null && !course.HasStartInAdvance && course.StarTime > DateTime.Now)
      {
        var span = course.StarTime - DateTime.Now;
        _timer = new Timer();
        _timer.Interval = span.TotalMilliseconds;
        _timer.AutoReset = false;
        _timer.Elapsed += OnTimesUp;
        _timer.Start();
      }
    }

    private void StopCountDown()
    {
      if (_timer != null)
      {
        // Close releases the timer, and resetting the field to null lets a later StartCountDown
        // create a new one.
        _timer.Stop();
        _timer.Close();
        _timer = null;
      }
    }

    /// <summary>
    /// Elapsed is raised off the UI thread, so the check runs on the dispatcher. It auto-starts
    /// only while the advance-start button is still visible, and StartCourseInAdvance hides that
    /// button on success.
    /// </summary>
    private void OnTimesUp(object sender, ElapsedEventArgs e)
    {
      PlatformManager.MainDispatcher.Invoke(() =>
      {
        if (AdvanceStartCommand.IsVisible)
        {
          StartCourseInAdvance(null);
        }
      });
    }
  }
}
