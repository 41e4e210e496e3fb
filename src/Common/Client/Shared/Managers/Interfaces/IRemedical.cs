using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces {
	/// <summary>
	/// 调阅web展示客户端应该有的能力
	/// </summary>
	public interface IRemedical : IDisposable, IFeature {
		#region 获取检查记录
		/// <summary>
		/// 获取检查记录
		/// </summary>
		/// <param name="examRecordFilter">世纪记录的过滤</param>
		/// <returns>无记录时拿到空列表，出错时为null</returns>
		IEnumerable<ExamRecord> GetExamRecords(IExamRecordFilter examRecordFilter);

		/// <summary>
		/// 获取检查记录
		/// </summary>
		/// <param name="examRecordFilter">世纪记录的过滤</param>
		/// <returns>无记录时拿到空列表，出错时为null</returns>
		Task<IEnumerable<ExamRecord>> GetExamRecordsAsync(IExamRecordFilter examRecordFilter);

		/// <summary>
		/// 根据检查记录Id获取检查记录
		/// </summary>
		/// <param name="examRecordId">检查记录的Id</param>
		/// <returns>找不到时返回null</returns>
		ExamRecord GetExamRecord(string examRecordId);

		/// <summary>
		/// 根据检查记录Id获取检查记录
		/// </summary>
		/// <param name="examRecordId">检查记录的Id</param>
		/// <returns>找不到时返回null</returns>
		Task<ExamRecord> GetExamRecordAsync(string examRecordId);
		#endregion

		#region 获取检查数据
		/// <summary>
		/// 获得检查记录中的数据
		/// </summary>
		/// <param name="examRecordId">检查记录Id</param>
		/// <returns>无记录时返回空列表</returns>
		IEnumerable<ExamData> GetExamDatas(string examRecordId);

		/// <summary>
		/// 获得检查记录中的数据
		/// </summary>
		/// <param name="examRecordId">检查记录Id</param>
		/// <param name="nearest">最近的测量时间,nearest为null时，说明myIndex至少为1</param>
		/// <param name="maxIndex">数据的最大数</param>
		/// <returns>无记录时返回空列表</returns>
		Task<IEnumerable<ExamData>> GetExamDatasAsync(string examRecordId, DateTime? nearest = null, int maxIndex = 1);

		/// <summary>
		/// 放回这条检查记录所对应的图片byte[]
		/// </summary>
		/// <param name="clientLeaf">只有连接后才能获取</param>
		/// <param name="fileNames">若fileNames为空，返回可用的文件</param>
		/// <param name="cancelTokenSource">用于取消数据传输</param>
		/// <param name="timeout">传输的超时时间,-1表示一直等待</param>
		/// <returns>当没有文件时，返回一个长度为0的数组。出错时返回null</returns>
		IEnumerable<byte[]> GetFiles(ClientLeaf clientLeaf, IList<string> fileNames, CancellationTokenSource cancelTokenSource = null,
			int timeout =0 );

		/// <summary>
		/// 创建展示的通道
		/// </summary>
		/// <returns></returns>
		IDisplayChannel CreateDisplayChannel(ExamData iExamData, ImageQuality imageQuality, string cacheFolder);

		/// <summary>
		/// 异步创建展示的通道
		/// </summary>
		/// <param name="iExamData">信许完整的ExamDate</param> 
		/// <returns>失败时返回null</returns>
		Task<IDisplayChannel> CreateDisplayChannelAsync(ExamData iExamData, ImageQuality imageQuality, string cacheFolder);
		#endregion

		#region 结束检查记录

		/// <summary>
		/// 检查这条检查记录是否已经结束了
		/// </summary>
		/// <param name="examRecordId">检查记录的Id</param>
		/// <returns>出错时返回false</returns>
		Task<bool> CheckRecordFinishedOrNotAsync(string examRecordId);

		/// <summary>
		/// 结束检查记录
		/// </summary>
		/// <param name="examRecordId"></param>
		/// <returns></returns>
		Task FinishExamRecordAsync(string examRecordId);
		/// <summary>
		/// 结束检查记录
		/// </summary>
		/// <param name="examRecordId"></param>
		void FinishExamRecord(string examRecordId);

		/// <summary>
		/// 恢复结束的检查记录
		/// </summary>
		/// <param name="examRecordId">检查Id</param>
		Task RecoverFinishedExamRecordAsync(string examRecordId);
		#endregion

		#region ExamDataComment

		/// <summary>
		/// 添加测量数据评语
		/// </summary>
		/// <param name="examDataId">测量数据Id</param>
		/// <param name="score">评分</param>
		/// <param name="comment">评语</param>
		/// <returns>返回添加的测量数据评价</returns>
		Task<ExamDataComment> AddExamDataCommentAsync(string examDataId, double score, string comment);

		/// <summary>
		/// 跟新测量数据评语
		/// </summary>
		/// <param name="examDataCommentId">测量数据评语Id</param> 
		/// <param name="score">评分</param>
		/// <param name="comment">评语</param>
		/// <returns>修改时间</returns>
		Task<DateTime> UpdateExamDataCommentAsync(string examDataCommentId, double score, string comment);

		/// <summary>
		/// 删除测量数据评语
		/// </summary>
		/// <param name="examDataCommentId">测量数据评语Id</param>
		Task DeleteExamDataCommentAsync(string examDataCommentId);

		#endregion

		/// <summary>
		/// 删除终端的检查记录
		/// </summary>
		/// <param name="examRecordId">检查记录id</param>
		/// <param name="isFinish">是否结束检查记录</param>
		/// <returns>true表示删除成功，false表示删除失败</returns>
		Task<bool> DeleteTerminalRecordAsync(string examRecordId, bool isFinish);
	}
}
