using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces {
	/// <summary>
	/// Teaching state shared by the client views. Most Get methods return a bare Task rather than
	/// data. Their results show up in the AnswerSheetsByTeacher, StudentTerminalImageDatas,
	/// Classes, ExamPapers and DistributionRecords properties and are announced through the
	/// matching CollectionChanged events, so a view must listen to those events to see what a call
	/// loaded. Paging goes by startIndex, and the page size is not passed in except for GetClasses,
	/// where it defaults to 0. Members documented as teacher-only should not be called from a
	/// student session. HandOutExam returns null when it fails. Single-item changes arrive through
	/// the Updated events. Scan login here is named TeachingScanLogin, unlike ScanLogin on
	/// ITeaching.
	/// </summary>
	public interface ITeachingManager : IClientManager, IDisposable, ILoadDataBeforeShowMainPageManager {

		/// <summary>
		/// 教师界面的答题卡显示
		/// </summary>
		IEnumerable<AnswerSheet> AnswerSheetsByTeacher { get; }

		/// <summary>
		/// 学生界面的影像文件显示
		/// </summary>
		IEnumerable<TeachingTerminalImageData> StudentTerminalImageDatas { get; }

		/// <summary>
		/// 班级显示
		/// </summary>
		IEnumerable<ClassInfo> Classes { get; }

		#region 班级
		/// <summary>
		/// 获取所有班级教师专属
		/// </summary>
		void GetAllClasses();

		/// <summary>
		/// 获取班级教师专属
		/// </summary>
		/// <param name="startIndex">分页开始坐标</param>
		/// <param name="pageSize">查询数量</param>
		/// <param name="keyWord">关键字</param>
		Task GetClasses(int startIndex = 0, int pageSize = 0, string keyWord = null);
		#endregion

		#region 考卷
		/// <summary>
		/// 考卷显示
		/// </summary>
		IEnumerable<ExamPaper> ExamPapers { get; }

		/// <summary>
		/// 获取考卷
		/// </summary>
		/// <param name="startIndex">分页开始坐标</param>
		/// <param name="keyWord">关键字</param>
		Task GetExamPapers(int startIndex = 0, string keyWord = null);

		/// <summary>
		/// 创建考卷教师专属
		/// </summary>
		/// <param name="name">考卷名称</param>
		/// <param name="isExercises">是否为练习册</param>
		/// <param name="examSubjects">考卷题目</param>
		/// <returns>创建考卷的时间</returns> 
		Task<string> CreateExamPaper(string name, bool isExercises, List<ExamSubject> examSubjects);

		/// <summary>
		/// 删除考卷教师专属
		/// </summary>
		/// <param name="id">考卷唯一标识id</param>
		/// <returns></returns>
		Task<bool> DeleteExamPaper(string id);

		/// <summary>
		/// 修改考卷教师专属
		/// </summary>
		/// <param name="id">考卷唯一标识id</param>
		/// <param name="name">考卷名称</param>
		/// <param name="examSubjects">考卷题目</param>
		/// <param name="isExercises">是否为练习册</param>
		/// <returns></returns>
		Task<bool> UpdateExamPaper(string id, string name, List<ExamSubject> examSubjects, bool isExercises);

		/// <summary>
		/// 分发考卷教师专属
		/// </summary>
		/// <param name="examId">考卷唯一标识id</param>
		/// <param name="classId">班级唯一标识id</param>
		/// <param name="courseId">课程唯一标识id</param>
		/// <param name="startTime">考试开始时间</param>
		/// <param name="endTime">考试结束时间</param>
		/// <returns>整数：分发考卷的时间 ；null为操作失败</returns>
		Task<string> HandOutExam(string examId, string classId, string courseId, DateTime startTime, DateTime endTime);

		/// <summary>
		/// 考卷集合变化
		/// </summary>
		event EventHandler<CollectionChangedArgs<ExamPaper>> ExamPaperCollectionChanged;

		/// <summary>
		/// 考卷信息修改
		/// </summary>
		event EventHandler<ExamPaper> ExamPaperUpdated;

		/// <summary>
		/// 班级集合变化
		/// </summary>
		event EventHandler<CollectionChangedArgs<ClassInfo>> ClassInfoCollectionChanged;

		/// <summary>
		/// 班级信息修改
		/// </summary>
		event EventHandler<ClassInfo> ClassInfoUpdated;

		#endregion

		#region 作答卷

		/// <summary>
		/// 获取所有未统计分数的答卷 教师专属
		/// </summary>
		/// <param name="pageIndex">查询页数</param>
		/// <param name="isDistributed">是否分发</param>
		/// <param name="keyWord">关键字（班级名称）</param> 
		Task GetLatestAnswerSheets(int pageIndex, bool isDistributed, string keyWord = null);

		/// <summary>
		/// 获取所有未统计分数的答卷
		/// </summary>
		event EventHandler<CollectionChangedArgs<AnswerSheet>> AnswerSheetCollectionChanged;

		/// <summary>
		/// 影像文件变化
		/// </summary>
		event EventHandler<CollectionChangedArgs<TeachingTerminalImageData>> StudentTerminalImageDatasChanged;

		#endregion

		#region 教学班级

		/// <summary>
		/// 教学班级
		/// </summary>
		IEnumerable<DistributionRecord> DistributionRecords { get; }
		/// <summary>
		/// 获取所有教学班级 教师专属
		/// </summary>
		/// <param name="startIndex">分页开始坐标</param>
		/// <param name="keyWord">关键字</param>
		Task GetDistributionRecords(int startIndex, string keyWord = null);
		/// <summary>
		/// 删除教学班级
		/// </summary>
		/// <param name="id">分发记录的唯一标识</param>
		/// <returns></returns>
		Task<bool> DeleteDistributionRecord(string id);

		/// <summary>
		/// 教学班级集合变化
		/// </summary>
		event EventHandler<CollectionChangedArgs<DistributionRecord>> DistributionRecordCollectionChanged;

		/// <summary>
		/// 教学班级信息修改
		/// </summary>
		event EventHandler<DistributionRecord> DistributionRecordUpdated;
		/// <summary>
		/// 教师，修改具体信息
		/// </summary>
		event EventHandler<AnswerSheet> AnswerSheetUpdated;
		#endregion

		/// <summary>
		/// 获取正在进行中的答卷
		/// </summary>
		/// <returns>答卷</returns>
		Task<List<AnswerSheet>> GetOnGoingAnswerSheets();
		/// <summary>
		/// 通过答卷Id获取答卷
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		Task<AnswerSheet> GetAnswerSheetById(string id);

		/// <summary>
		/// 获取已经截止时间的答卷
		/// </summary>
		/// <param name="startIndex">分页开始坐标</param>
		Task GetAnswerSheetsByAccountId(int startIndex, bool isDistributed, bool isAssistant, string keyWord = null);

		/// <summary>
		/// 上交答卷
		/// </summary>
		/// <param name="answerSheetId">答卷唯一标识</param>
		/// <param name="imageId">图像唯一标识</param>
		/// <param name="imageToken">图像校验token</param>
		/// <param name="answers">答卷答案</param>
		/// <param name="isSubmitted">是否上交</param>
		/// <returns>答卷唯一标识</returns>
		Task<string> HandAnswer(string answerSheetId, string imageId, string imageToken, List<SubjectAnswer> answers, bool isSubmitted);

		/// <summary>
		/// 获取检查记录
		/// </summary>
		/// <param name="isSubmitted">是否已提交</param>
		/// <param name="startIndex">分页开始坐标</param>
		/// <param name="keyWord">教学检查记录名称</param>
		Task GetTerminalImageDatas(bool isSubmitted, int startIndex, string keyWord = null);

		/// <summary>
		/// 投诉申诉
		/// </summary>
		/// <param name="id">id ( 教师投诉：答卷唯一标识，学生申诉：检查报告唯一标识)</param>
		/// <param name="content">投诉或申诉内容</param>
		/// <param name="isTeacher">是否教师（教师填写true，学生填写false）</param>
		/// <returns></returns>
		Task<bool> CommitComplaint(string id, string content, bool isTeacher);
		/// <summary>
		/// 获取云存储文件
		/// </summary>
		/// <param name="downLoadInfo"></param>
		Task GetDownLoadImageData(TeachingImageDownLoadInfo downLoadInfo);
		/// <summary>
		/// 批改考卷(决定分发)
		/// </summary>
		/// <param name="id">id</param>
		/// <returns></returns>
		Task<bool> DistributeScore(string id);

		/// <summary>
		/// 批改考卷(修改分数)
		/// </summary>
		/// <param name="answerSheet">答卷</param> 
		/// <returns></returns>
		Task<bool> UpdateScore(AnswerSheet answerSheet);

		/// <summary>
		/// 学生获取所有班级
		/// </summary>
		/// <returns>班级</returns>
		Task<List<ClassInfo>> GetStudentClasses();

		/// <summary>
		/// 学生获取答卷
		/// </summary>
		/// <param name="classId">班级唯一标识</param>
		/// <param name="isSubmitted">是否已上交</param>
		/// <param name="startIndex">分页开始坐标</param>
		/// <param name="keyword">关键字</param>
		/// <returns></returns>
		Task<List<ExamInfo>> FindStudentExamInfo(string classId, bool isSubmitted, int startIndex, string keyword);

		/// <summary>
		/// 学生扫码登录
		/// </summary>
		/// <param name="uniqueCode">学生的唯一标识码</param>
		/// <param name="terminalId">终端Id</param>
		/// <returns></returns>
		Task<bool> TeachingScanLogin(string uniqueCode, string terminalId);

		/// <summary>
		/// 删除终端图像
		/// </summary>
		/// <param name="terminalId">终端唯一标识</param>
		/// <returns></returns>
		Task<bool> DeleteTeachingImage(string terminalId);
	}
}
