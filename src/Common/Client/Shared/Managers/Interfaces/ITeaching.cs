using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces {
	/// <summary>
	/// Server calls for teaching exams, classes and answer sheets. Paging here takes an explicit
	/// pageIndex and pageSize, while ITeachingManager takes a startIndex and keeps the results
	/// itself. Creating a paper or handing one out returns an id string, and most edits and
	/// deletions return a bool result. UpdateScore takes the answer sheet id and a list of
	/// AnswerDetail, whereas the manager version takes a whole AnswerSheet. CommitComplaint reads
	/// its id differently by role: an answer sheet id when isTeacher is true, and an exam report id
	/// when it is false. GetAnswerSheetsByAccountId takes pageIndex and pageSize as well as the
	/// keyword, although its doc lists only the keyword. HandAnswer uses the same method both to
	/// save answers and to hand them in, depending on IsSubmitted.
	/// </summary>
	public interface ITeaching : IDisposable, IFeature {
		/// <summary>
		/// 获取教学考卷
		/// </summary>
		/// <param name="pageIndex">查询页数</param>
		/// <param name="pageSize">查询一页大小</param>
		/// <param name="keyWord">关键字（考卷名称）</param>
		/// <returns>考卷</returns>
		Task<List<ExamPaper>> GetExamPapers(int pageIndex, int pageSize, string keyWord);

		/// <summary>
		/// 创建考卷
		/// </summary>
		/// <param name="name">考卷名称</param>
		/// <param name="isExercises">是否为练习册</param>
		/// <param name="examSubjects">考卷题目</param>
		/// <returns>考卷唯一标识id</returns> 
		Task<string> CreateExamPaper(string name, bool isExercises, List<ExamSubject> examSubjects);

		/// <summary>
		/// 删除考卷
		/// </summary>
		/// <param name="id">考卷唯一标识id</param>
		Task<bool> DeleteExamPaper(string id);

		/// <summary>
		/// 修改考卷
		/// </summary>
		/// <param name="id">考卷唯一标识id</param>
		/// <param name="name">考卷名称</param>
		/// <param name="examSubjects">考卷题目</param>
		/// <param name="isExercises">是否为练习册</param>
		Task<bool> UpdateExamPaper(string id, string name, List<ExamSubject> examSubjects, bool isExercises);

		/// <summary>
		/// 分发考卷
		/// </summary>
		/// <param name="examId">考卷唯一标识id</param>
		/// <param name="classId">班级唯一标识id</param>
		/// <param name="courseId">课程唯一标识id</param>
		/// <param name="startTime">考试开始时间</param>
		/// <param name="endTime">考试结束时间</param>
		/// <returns>答卷唯一标识</returns>
		Task<string> HandOutExam(string examId, string classId, string courseId, DateTime startTime, DateTime endTime);

		/// <summary>
		/// 获取班级
		/// </summary>
		/// <param name="pageIndex">查询页数</param>
		/// <param name="pageSize">查询一页大小</param>
		/// <param name="keyWord">关键字（班级名称）</param>
		/// <returns>班级</returns>
		Task<List<ClassInfo>> GetClasses(int pageIndex, int pageSize, string keyWord);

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
		/// <param name="keyWord">关键字（班级名称）</param>
		/// <returns>答卷</returns>
		Task<List<AnswerSheet>> GetAnswerSheetsByAccountId(int pageIndex, int pageSize, string keyWord);

		/// <summary>
		/// 上交答卷
		/// </summary>
		/// <param name="AnswerSheetId">答卷唯一标识</param>
		/// <param name="imageId">图像唯一标识</param>
		/// <param name="ImageToken">图像校验token</param>
		/// <param name="Answers">答卷答案</param>
		/// <param name="IsSubmitted">是否上交</param>
		/// <returns>答卷唯一标识</returns>
		Task<string> HandAnswer(string AnswerSheetId, string imageId, string ImageToken, List<SubjectAnswer> Answers, bool IsSubmitted);

		/// <summary>
		/// 获取检查记录
		/// </summary>
		/// <param name="isSubmitted">是否已提交</param>
		/// <param name="pageIndex">查询页数</param>
		/// <param name="pageSize">查询一页大小</param>
		/// <param name="keyWord">关键字（考卷名称）</param>
		/// <returns>检查记录</returns>
		Task<IEnumerable<TeachingTerminalImageData>> GetTerminalImageDatas(bool isSubmitted, int pageIndex, int pageSize, string keyWord);

		/// <summary>
		/// 投诉申诉
		/// </summary>
		/// <param name="id">id ( 教师投诉：答卷唯一标识，学生申诉：检查报告唯一标识)</param>
		/// <param name="content">投诉或申诉内容</param>
		/// <param name="isTeacher">是否教师（教师填写true，学生填写false）</param>
		/// <returns></returns>
		Task<bool> CommitComplaint(string id, string content, bool isTeacher);

		/// <summary>
		/// 批改考卷(决定分发)
		/// </summary>
		/// <param name="id">id</param>
		/// <returns></returns>
		Task<bool> DistributeScore(string id);

		/// <summary>
		/// 批改考卷(修改分数)
		/// </summary>
		/// <param name="id">id</param>
		/// <param name="answerDetails">类型list</param>
		/// <returns></returns>
		Task<bool> UpdateScore(string id, List<AnswerDetail> answerDetails);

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
		/// <param name="pageIndex">查询页数</param>
		/// <param name="pageSize">查询每页大小</param>
		/// <param name="keyword">关键字</param>
		/// <returns></returns>
		Task<List<ExamInfo>> FindStudentExamInfo(string classId, bool isSubmitted, int pageIndex, int pageSize, string keyword);

		/// <summary>
		/// 学生扫码登录
		/// </summary>
		/// <param name="uniqueCode">学生的唯一标识码</param>
		/// <param name="terminalId">终端Id</param>
		/// <returns></returns>
		Task<bool> ScanLogin(string uniqueCode, string terminalId);

		/// <summary>
		/// 删除终端图像
		/// </summary>
		/// <param name="terminalId">终端唯一标识</param>
		/// <returns></returns>
		Task<bool> DeleteTeachingImage(string terminalId);

		/// <summary>
		/// 获取教学班级
		/// </summary>
		/// <param name="pageIndex">查询页数</param>
		/// <param name="pageSize">查询一页大小</param>
		/// <param name="keyWord">关键字（班级名称）</param>
		/// <returns>班级</returns>
		Task<List<DistributionRecord>> GetDistributionRecords(int pageIndex, int pageSize, string keyWord);

		/// <summary>
		/// 删除分发记录
		/// </summary>
		/// <param name="id">id</param>
		/// <returns></returns>
		Task<bool> DeleteDistributionRecord(string id);
	}
}
