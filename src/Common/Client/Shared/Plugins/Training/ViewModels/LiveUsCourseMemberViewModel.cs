/*
 * Wraps one Student record as a row in a course member list, with IsNoSpeaking and IsAssistant
 * copied into local fields that raise change notifications and write back to the same Student. The
 * two commands ask the training manager to set this student's speaking state in the chat table
 * given to the constructor. They flip IsNoSpeaking only after the call reports success; a false
 * result shows a hint, and an exception is only logged. Both managers are resolved from
 * AppManager.Instance at construction.
 */
using System;
using System.Linq;
using Alsaren.IUS.Common.Client.Enums;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
  public class LiveUsCourseMemberViewModel : ViewModel
  {
    private Student _member;
    private SpeakingState _state;

    private readonly string _courseId;
    private readonly string _chatTableId;
    private readonly ITrainingManager _trainingManager;
    private readonly IUIManager _uiManager;
    private bool _isNoSpeaking;
    private bool _isAssistant;

    public byte[] DisplaySmallAvatar
    {
      get
      {
        // An avatar array with no bytes falls back to the default user avatar image.
        return _member.SmallAvatar.Any() ? _member.SmallAvatar : LoadImageHelper.LoadDefaultUserAvatar();
      }
    }

    public bool IsNoSpeaking
    {
      get
      {
        return _isNoSpeaking;
      }
      set
      {
        // The guard means assigning the current value neither raises a notification nor touches
        // the Student. Because the setter also writes _member.IsNoSpeaking, the page's bulk
        // update, which goes through this property, keeps each Student in step.
        if (_isNoSpeaking != value)
        {
          _isNoSpeaking = value;
          _member.IsNoSpeaking = value;
          OnPropertyChanged(() => IsNoSpeaking);
        }
      }
    }

    public bool IsAssistant
    {
      get
      {
        return _isAssistant;
      }
      set
      {
        if(value != _isAssistant)
        {
          _isAssistant = value;
          _member.IsAssistant = value;
          OnPropertyChanged(() => IsAssistant);
        }
      }
    }

    public string Id { get; }

    public ButtonCommand ForbidSpeakingCommand { get; }

    public ButtonCommand CancelForbidSpeakingCommand { get; }

    public LiveUsCourseMemberViewModel(Student member, string courseId, string chatTableId)
    {
      _uiManager = AppManager.Instance.GetManager<IUIManager>();
      _trainingManager = AppManager.Instance.GetManager<ITrainingManager>();
      _courseId = courseId;
      _chatTableId = chatTableId;
      _member = member;
      // Seeding the fields from the Student makes the first setter call compare against the
      // student's real state instead of the default false.
      _isNoSpeaking = _member.IsNoSpeaking;
      _isAssistant = _member.IsAssistant;
      Description = member.Name;
      Id = member.StudentId;
      ForbidSpeakingCommand = new ButtonCommand(ForbidSpeaking, "NoSpeaking", null);
      CancelForbidSpeakingCommand = new ButtonCommand(CancelForbidSpeaking, "CancelNoSpeaking", null);
    }

    /// <summary>
    /// Exceptions are caught here because an async void handler has no caller to receive them. The
    /// page's forbid-all call passes true and no student id; this call passes false plus Id to
    /// target this one member.
    /// </summary>
    private async void ForbidSpeaking(object obj)
    {
      try
      {
        if (await _trainingManager.SetStudentStateAsync(_chatTableId, SpeakingState.NoSpeaking, false, Id))
        {
          IsNoSpeaking = true;
        }
        else
        {
          _uiManager.ShowHintMessage("NoSpeakingFailed");
        }
      }
      catch (Exception ex)
      {
        Alsaren.IUS.Common.Log.Logger.WriteLineError($"Forbid speaking for {_member.StudentId} error {ex}");
      }
    }

    /// <summary>
    /// Mirrors ForbidSpeaking with SpeakingState.Normal, and clears the flag only when the manager
    /// reports success.
    /// </summary>
    private async void CancelForbidSpeaking(object obj)
    {
      try
      {
        if (await _trainingManager.SetStudentStateAsync(_chatTableId, SpeakingState.Normal, false, Id))
        {
          IsNoSpeaking = false;
        }
        else
        {
          _uiManager.ShowHintMessage("CancelNoSpeakingFailed");
        }
      }
      catch (Exception ex)
      {
        Alsaren.IUS.Common.Log.Logger.WriteLineError($"Cancel forbid speaking for {_member.StudentId} error {ex}");
      }
    }
  }
}
