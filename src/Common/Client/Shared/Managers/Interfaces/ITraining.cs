using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Training;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces {
	/// <summary>
	/// 系统训练
	/// </summary>
	public interface ITraining : IFeature, IDisposable {
		/// <summary>
		/// 课程状态已经变化
		/// </summary>
		event EventHandler<CourseStateChangedArgs> CourseStateChanged;

		/// <summary>
		/// 理论学员的语音状态已变化
		/// </summary>
		event EventHandler<SpeakingStateChangedArgs> SpeakingStateChanged;
		/// <summary>
		/// 课堂中所有会议讨论的开关已经变更
		/// </summary>
		event EventHandler<AllSpeakingStateChangedArgs> AllSpeakingStateChanged;

		/// <summary>
		/// 课堂的辅助教师状态发生改变
		/// </summary>
		event EventHandler<AssistantChangedArgs> AssistantChanged;

		/// <summary>
		/// 班级终端的通知，学生终端收到
		/// </summary>
		event EventHandler<string> TeacherHasLeft;

		/// <summary>
		/// 课堂所绑定的终端已经改变
		/// </summary>
		event EventHandler<CourseChannelChangedArgs> CourseTerminalChanged;

		/// <summary>
		/// 课程的报名关系已经改变
		/// </summary>
		event EventHandler<SignUpStateChangedArgs> SignedUpStateChanged;

		/// <summary>
		/// 法人的实时影像传输状态
		/// </summary>
		event EventHandler<CourseLiveActiveChangedArgs> CourseLiveActiveChanged;

		/// <summary>
		/// 终端的插入检查的状态已经改变
		/// </summary>
		event EventHandler<CourseTerminalLiveActiveChangedArgs> CourseTerminalLiveActiveChanged;

		/// <summary>
		/// 获取云存储的链接
		/// </summary>
		/// <returns>云存储的链接</returns>
		string GetStorageUrl();

		/// <summary>
		/// 发起报名请求，然后传输视频
		/// </summary>
		/// <param name="course">报名的课程</param>
		/// <returns>报名视频课程的数据</returns>
		Task<ApplyCourseResult> ApplyCourseAsync(LocalCourse course);

		/// <summary>
		/// 修改课程
		/// </summary>
		/// <param name="course">课程</param>
		/// <returns>课程修改的结果</returns>
		Task<CourseResult> UpdateCourseAsync(LocalCourse course);

		/// <summary>
		/// 删除课程
		/// </summary>
		/// <param name="courseId">课程Id</param>
		/// <returns>课程修改的结果</returns>
		Task<CourseResult> DeleteCourseAsync(string courseId);

		/// <summary>
		/// 获取已报名的课程,（授课给的自己的课，报名自己的课）
		/// </summary> 
		/// <param name="pageIndex">显示的页码</param>
		/// <param name="pageSize">显示的大小</param>
		/// <param name="keyWord">搜索的关键字</param> 
		/// <param name="filters">过滤项</param>
		/// <returns>已报名的课程</returns>
		IEnumerable<LocalCourse> GetAppliedCourses(int pageIndex, int pageSize, string keyWord, IEnumerable<CourseFilter> filters);

		/// <summary>
		/// 开始课程
		/// </summary>
		/// <param name="courseId">课程Id</param>
		/// <returns>课程开始的结果，当课程已开始时，请求加入课程</returns>
		Task<CourseStartedInfo> StartCourseAsync(string courseId, ChannelDescription courseLiveMode);

		/// <summary>
		/// Lets the account into the class of a course it signed up for.
		/// </summary>
		Task<CourseInfo> EnterClassAsync(string courseId);

		/// <summary>
		/// 终止课程
		/// </summary>
		/// <param name="courseId">课程Id</param>
		/// <returns>操作的结果</returns>
		Task<CourseResult> FinishCourseAsync(string courseId);

		/// <summary>
		/// 辅助教师的管理
		/// </summary>
		/// <param name="courseId">课程的路由信息</param>
		/// <param name="assistantId">辅助教师的ID</param>
		/// <param name="isAppoint">是指定还是取消是true为这指定</param>
		/// <returns>处理的结果</returns>
		Task<bool> AppointOrCancelAssistantAsync(string courseId, string assistantId, bool isAppoint);

		/// <summary>
		/// 修改课程的终端
		/// </summary>
		/// <param name="courseId">课程Id</param>
		/// <param name="terminalId">终端id为null或空时，代表没有不绑定任何终端</param>
		/// <returns>修改终端的开始时间</returns>
		Task<bool> ChangeTerminalAsync(string courseId, string terminalId);

		/// <summary>
		/// 离开班级
		/// </summary>
		/// <param name="courseId">课程Id</param>
		/// <returns>离开的结果</returns>
		Task<bool> LeaveClass(string courseId);
		/// <summary>
		/// 订阅课程
		/// </summary>
		/// <param name="courseId">课程Id</param>
		/// <returns>订阅的结果</returns>
		Task<CourseResult> SubscribeCourseAsync(string courseId);

		/// <summary>
		/// 取消订阅
		/// </summary>
		/// <param name="courseId">课程Id</param>
		/// <returns>订阅的结果</returns>
		Task<CourseResult> UnSubscribeCourseAsync(string courseId);
		/// <summary>
		/// 获得课堂的报名学生
		/// </summary>
		/// <param name="courseId">课程Id</param>
		/// <param name="pageIndex">显示的页码</param>
		/// <param name="pageSize">显示的大小</param>
		/// <param name="keyWord">搜索的关键字</param>
		/// <returns>获得所有的学生</returns>
		Task<IEnumerable<Student>> GetCourseMembersByTeacherAsync(string courseId, int pageIndex, int pageSize, string keyWord);

		/// <summary>
		/// 获得所有的本地视频
		/// </summary> 
		/// <param name="pageIndex">显示的页码</param>
		/// <param name="pageSize">显示的大小</param>
		/// <param name="keyWord">搜索的关键字</param>
		/// <returns>获得所有的视频</returns>
		IEnumerable<LocalVideo> GetUploadVideos(int pageIndex, int pageSize, string keyWord);
		/// <summary>
		/// 变更课程的法人过过指派
		/// </summary>
		/// <param name="courseId">课程的Id</param>
		/// <param name="liveMode">直播的模式</param>
		/// <param name="isActive">是否被激活了</param>
		/// <returns>处理的结果</returns>
		Task<bool> ChangeCourseLiveActiveAsync(string courseId, LiveMode liveMode, bool isActive);

		/// <summary>
		/// 切换法人在直播中的源，DataSourceType，只能为DataSourceType.Terminal 或 DataSourceType.LegalConsultant
		/// </summary>
		/// <param name="courseId"></param>
		/// <param name="dataSourceType"></param>
		/// <param name="terminalId"></param>
		/// <param name="isActive"></param>
		/// <param name="isSwitchTerminal"></param>
		/// <returns></returns>
		bool ChangeCourseTerminalLiveActive(string courseId, LiveDataSourceType dataSourceType, string terminalId, bool isActive, bool isSwitchTerminal);

		/// <summary>
		/// 提前开始已经开始录课的直播，
		/// </summary>
		/// <param name="courseId"></param>
		/// <returns></returns>
		Task<bool> StartCourseInAdvance(string courseId);
	}
}
