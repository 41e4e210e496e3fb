/*
 * Drives the detail page of an existing course, mainly by deciding which command buttons are
 * visible. Visibility depends on the course's state, on whether the wrapped item is a
 * UsCourseViewModel or an OtherCourseViewModel, on sign-up status and on time to start. The
 * constructor creates every command before Initialize, because Initialize only toggles their
 * IsVisible. Action handlers await TrainingManager and request closing on success; CanEdit
 * switches between the edit and view button sets.
 */
using System;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Training.Interfaces;
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels {
	public class CourseDetailPageViewModel: AbstractCourseDetailPageViewModel, ICourseDetailPageViewModel {
		readonly AbstractCourseViewModel _courseViewModel;
		readonly IUIManager _uiManager;
		bool _isSignedUp;
		byte[] _teacherAvatar;
		string _teacherIntroduction;
		bool _canEdit;
		/// <summary>
		/// Arrays compare by reference, so assigning the same array raises no notification, but an
		/// equal copy does.
		/// </summary>
		public byte[] TeacherAvatar {
			get {
				return _teacherAvatar;
			}
			set {
				if (_teacherAvatar == value) {
					return;
				}
				_teacherAvatar = value;
				OnPropertyChanged();
			}
		}
		public string TeacherIntroduction {
			get {
				return _teacherIntroduction;
			}
			set {
				if (_teacherIntroduction == value) {
					return;
				}
				_teacherIntroduction = value;
				OnPropertyChanged();
			}
		}
		public ButtonCommand SignedUpCommand {
			get;
		}
		public ButtonCommand CancelSignedUpCommand {
			get;
		}
		public ButtonCommand EnterCourseCommand {
			get;
		}
		public ButtonCommand CancelCommand {
			get;
		}
		public ButtonCommand DeleteCommand {
			get;
		}
		public ButtonCommand ModifyCommand {
			get;
		}
		public ButtonCommand CancelModifyCommand {
			get;
		}
		/// <summary>
		/// true shows Submit and CancelModify and hides Delete, Modify and Cancel; false does the
		/// reverse. SubmitCommand comes from the base class.
		/// </summary>
		public bool CanEdit {
			get {
				return _canEdit;
			}
			set {
				if (_canEdit == value) {
					return;
				}
				_canEdit = value;
				SubmitCommand.IsVisible = _canEdit;
				CancelModifyCommand.IsVisible = _canEdit;
				DeleteCommand.IsVisible = !_canEdit;
				ModifyCommand.IsVisible = !_canEdit;
				CancelCommand.IsVisible = !_canEdit;
				OnPropertyChanged();
			}
		}
		public CourseDetailPageViewModel(AbstractCourseViewModel courseViewModel): base(courseViewModel.Course) {
			IsNew = false;
			_courseViewModel = courseViewModel;
			_uiManager = AppManager.Instance.GetManager<IUIManager>();
			SignedUpCommand = new ButtonCommand(OnSignedUp, "SignUp");
			CancelSignedUpCommand = new ButtonCommand(OnCancelSignedUp, "CancelSignedUp");
			// EnterCourse starts hidden and is shown only by Initialize, SetButtonState or a
			// successful sign-up.
			EnterCourseCommand = new ButtonCommand(EnterCourse, "EnterCourse") {
				IsVisible = false
			}
			;
			CancelModifyCommand = new ButtonCommand(OnCancelModify, "Cancel");
			DeleteCommand = new ButtonCommand(OnDelete, "DeleteCourse");
			ModifyCommand = new ButtonCommand(OnModify, "ModifyCourse");
			CancelCommand = new ButtonCommand(OnCancel, "Cancel");
			Initialize();
		}
		/// <summary>
		/// Only Success closes the page; any other result leaves it open without a hint.
		/// </summary>
		async void OnDelete(object obj) {
			try {
				IsBusy = true;
				var deleteResult = await TrainingManager.DeleteCourseAsync(Course.Id);
				if (deleteResult == CourseResult.Success) {
					OnClosedRequest();
				}
			}
			catch (Exception ex) {
				Logger.WriteLineError($"Delete course error:{ex}");
			}
			finally {
				IsBusy = false;
			}
		}
		void OnCancelModify(object obj) {
			CanEdit = false;
		}
		void OnModify(object obj) {
			CanEdit = true;
		}
		void OnCancel(object obj) {
			OnClosedRequest();
		}
		void Initialize() {
			try {
				// Label becomes "StartCourse", or "ContinueCourse" once the course state is
				// Started.
				if (_courseViewModel is UsCourseViewModel) {
					EnterCourseCommand.Description = "StartCourse";
					if (_courseViewModel.State == miviVel.Protocol.Infrastructures.CourseState.Started) {
						EnterCourseCommand.Description = "ContinueCourse";
					}
				}
				InitializeCourse(Course);
				TeacherIntroduction = Course.Teacher.Introduction;
				SetUserAvatar(Course.Teacher.SmallAvatar);
				// An ended or overdue course hides every button, including Cancel, and skips the
				// type-specific rules below.
				if (_courseViewModel.State == miviVel.Protocol.Infrastructures.CourseState.HasEnded || _courseViewModel.State == miviVel.Protocol.Infrastructures.CourseState.Overdue) {
					SignedUpCommand.IsVisible = false;
					CancelSignedUpCommand.IsVisible = false;
					SubmitCommand.IsVisible = false;
					CancelModifyCommand.IsVisible = false;
					EnterCourseCommand.IsVisible = false;
					DeleteCommand.IsVisible = false;
					ModifyCommand.IsVisible = false;
					CancelCommand.IsVisible = false;
					return;
				}
				// For this type, the sign-up buttons are always hidden. A Passed apply state
				// leaves only Enter visible; any other state offers Delete, Modify and Cancel.
				if (_courseViewModel is UsCourseViewModel) {
					SignedUpCommand.IsVisible = false;
					CancelSignedUpCommand.IsVisible = false;
					DeleteCommand.IsVisible = false;
					ModifyCommand.IsVisible = false;
					CancelCommand.IsVisible = false;
					if (Course.ApplyState == miviVel.Protocol.Infrastructures.ApplyState.Passed) {
						DeleteCommand.IsVisible = false;
						ModifyCommand.IsVisible = false;
						CancelCommand.IsVisible = false;
						SubmitCommand.IsVisible = false;
						CancelModifyCommand.IsVisible = false;
						EnterCourseCommand.IsVisible = true;
					}
					else {
						DeleteCommand.IsVisible = true;
						ModifyCommand.IsVisible = true;
						CancelCommand.IsVisible = true;
						SubmitCommand.IsVisible = false;
						CancelModifyCommand.IsVisible = false;
						EnterCourseCommand.IsVisible = false;
					}
				}
				// For this type, edit buttons are hidden, and the sign-up buttons follow
				// IsSignedUp before the start-time rules are applied.
				if (_courseViewModel is OtherCourseViewModel othercourse) {
					_isSignedUp = othercourse.IsSignedUp;
					SubmitCommand.IsVisible = false;
					CancelModifyCommand.IsVisible = false;
					DeleteCommand.IsVisible = false;
					ModifyCommand.IsVisible = false;
					CancelCommand.IsVisible = false;
					SetButtonState(_isSignedUp);
					SetButtonFinialState();
				}
			}
			catch (Exception ex) {
				Logger.WriteLineError($"Initialize course detail page error {ex}");
			}
		}
		/// <summary>
		/// Delegates to the list item's own command. On desktop the page also closes; on other
		/// platforms it stays open.
		/// </summary>
		void EnterCourse(object obj) {
			_courseViewModel.EnterCourseCommand.Execute(null);
			if (AppManager.Instance.GetManager<IPlatformManager>().LoginSource == miviVel.Protocol.Infrastructures.LoginSource.PersonalComputer) {
				OnClosedRequest();
			}
		}
		/// <summary>
		/// On Success the page is closed, yet the hint and final-state logic still run.
		/// DuplicatedName shows "UserHasSignedUp"; every other result, Success included, shows its
		/// enum name.
		/// </summary>
		async void OnSignedUp(object obj) {
			try {
				IsBusy = true;
				var result = await TrainingManager.SubscribeCourseAsync(Course.Id);
				if (result == CourseResult.Success) {
					SetButtonState(true);
					if (AppManager.Instance.GetManager<IPlatformManager>().LoginSource != miviVel.Protocol.Infrastructures.LoginSource.MobileDevice) {
						EnterCourseCommand.IsVisible = true;
					}
					OnClosedRequest();
				}
				if (result == CourseResult.DuplicatedName) {
					_uiManager.ShowHintMessage("UserHasSignedUp");
				}
				else {
					_uiManager.ShowHintMessage(result.ToString());
				}
				SetButtonFinialState();
			}
			catch (Exception ex) {
				Logger.WriteLineError($"Sign up course {_courseViewModel.Id} error: {ex}");
			}
			finally {
				IsBusy = false;
			}
		}
		async void OnCancelSignedUp(object obj) {
			try {
				IsBusy = true;
				var result = await TrainingManager.UnSubscribeCourseAsync(Course.Id);
				// The hint is shown for every result, before the Success check.
				_uiManager.ShowHintMessage(result.ToString());
				if (result == CourseResult.Success) {
					SetButtonState(false);
					OnClosedRequest();
				}
				SetButtonFinialState();
			}
			catch (Exception ex) {
				Logger.WriteLineError($"Cancel sign up course {_courseViewModel.Id} error: {ex}");
			}
			finally {
				IsBusy = false;
			}
		}
		void SetUserAvatar(byte[] smallAvatar) {
			if (smallAvatar == null || smallAvatar.Length == 0) {
				TeacherAvatar = Common.Utilities.LoadImageHelper.LoadDefaultUserAvatar();
				return;
			}
			TeacherAvatar = smallAvatar;
		}
		void SetButtonState(bool hasSignedUp) {
			SignedUpCommand.IsVisible = !hasSignedUp;
			CancelSignedUpCommand.IsVisible = hasSignedUp;
			// Cancelling is blocked within 24 hours of the start, and Enter is offered instead.
			// For example, a start 10 hours away gives negative-or-small time left, so Cancel
			// hides and Enter shows; 30 hours away keeps Cancel. A past start time also qualifies.
			if (hasSignedUp && _courseViewModel.StarTime - DateTime.Now <= TimeSpan.FromHours(24)) {
				CancelSignedUpCommand.IsVisible = false;
				EnterCourseCommand.IsVisible = true;
			}
		}
		void SetButtonFinialState() {
			// Once the start time has passed, cancelling is always hidden, and signing up stays
			// visible only while the state is Started or NotStarted.
			if (Course.StarTime < DateTime.Now) {
				if (Course.State != miviVel.Protocol.Infrastructures.CourseState.Started && Course.State != miviVel.Protocol.Infrastructures.CourseState.NotStarted) {
					SignedUpCommand.IsVisible = false;
				}
				CancelSignedUpCommand.IsVisible = false;
			}
		}
	}
}
