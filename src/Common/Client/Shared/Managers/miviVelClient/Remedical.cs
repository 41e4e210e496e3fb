/*
 * Turns request messages sent over one ClientLeaf into exam records, exam data, comments and file
 * bytes. It also wraps the record and comment commands whose reply is a plain result code.
 * Initialize must run first, because nearly every method sends through the leaf and account id it
 * stores; Dispose clears them together with the cached server URLs. Record and data lookups come
 * in blocking and async forms that share the same field copying, and most server times are
 * converted to local time. The storage and display server URLs are fetched on demand and cached in
 * static fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.IUS.Common.Transfer;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Carotid;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client;
using Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDataComments;
using Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDatas;
using Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminialReords;
using Alsaren.miviVel.Protocol.Messages.Client.Storage;
using Alsaren.miviVel.Protocol.Messages.Common;
using Alsaren.miviVel.Protocol.Messages.Report;
using Alsaren.miviVel.Protocol.Messages.Service;
using Alsaren.miviVel.Protocol.Messages.Service.DeviceDatas;
using Alsaren.miviVel.Protocol.Messages.Terminal.Remedical;
using Alsaren.miviVel.Protocol.Messages.Terminal.Remedical.TerminialReords;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient
{
	/// <summary>
	/// Each instance keeps its own leaf and account id, but the two URL caches are static. A URL
	/// fetched or cleared through one instance is seen by all of them.
	/// </summary>
	public class Remedical:IRemedical
    {
		/// <summary>
		/// An empty or whitespace value counts as not yet fetched, which is how Dispose forces a
		/// fresh lookup on the next call.
		/// </summary>
		static string _storageServerUrl;
		static string _displayServerUrl;

		/// <summary>
		/// Set only by Initialize and nulled by Dispose. Most methods dereference it without a
		/// check, so calling them before Initialize or after Dispose throws NullReferenceException.
		/// </summary>
		ClientLeaf _clientLeaf;
		/// <summary>
		/// Sent as the acting account in list, finish, comment and check requests, and copied into
		/// each built ExamRecord as ExpertId.
		/// </summary>
		string _accountId;

        public void Initialize(string accountId, ClientLeaf clientLeaf)
        {
			_clientLeaf = clientLeaf;
			_accountId = accountId;
        }

		/// <summary>
		/// Expects "host:port" and builds a new single-mode leaf with its own id context. Text
		/// without a colon makes fields[1] throw IndexOutOfRangeException, and a non-numeric port
		/// makes Convert.ToInt32 throw FormatException. Anything after a second colon is ignored.
		/// </summary>
		ClientLeaf LeafCreator(string url)
		{
			string[] fields = url.Split(':');
			string host = fields[0];
			int port = Convert.ToInt32(fields[1]);

			return new ClientLeaf(new LeafIdContext(), LeafMode.Single, new TcpCreator(host, port));
		}

		/// <summary>
		/// Fills the static cache lazily through a blocking request. A failed lookup throws and
		/// leaves the cache empty, so the next call tries again.
		/// </summary>
		public string StorageServerUrl()
		{
			if (string.IsNullOrWhiteSpace(_storageServerUrl))
			{
				_storageServerUrl = GetStorageServerUrl();
			}
			return _storageServerUrl;
		}

		/// <summary>
		/// Same lazy caching as StorageServerUrl; the first call may block on the network.
		/// </summary>
		public string DisplayServerUrl()
		{
			if (string.IsNullOrWhiteSpace(_displayServerUrl))
			{
				_displayServerUrl = GetDisplayServerUrl();
			}
			return _displayServerUrl;
		}

		/// <summary>
		/// Returns an empty list instead of throwing when the reply is not a GetRecords1Success, so
		/// an empty result covers both a failed reply and an empty page.
		/// </summary>
		public IEnumerable<ExamRecord> GetExamRecords(IExamRecordFilter examRecordFilter)
		{
			var examrecords = new List<ExamRecord>();

			DateTime startTime = examRecordFilter.StartTime;
			DateTime endTime = examRecordFilter.EndTime;
			string keyword = examRecordFilter.Keyword;
			IEnumerable<string> organizationIds = examRecordFilter.OrganizationIds;
			IEnumerable<string> terminalIds = examRecordFilter.TerminalIds;
			bool assignedToMe = examRecordFilter.AssignedToMe;
			RecordFilterType examRecordState = examRecordFilter.ExamRecordState;

			int startIndex = examRecordFilter.StartIndex;
			int count = examRecordFilter.Count;

			// Turns an item offset into a page number by rounding up. StartIndex 20 with Count 10
			// gives page 2, while 25 with Count 10 gives 25/10 = 2, plus 1 = 3. A Count of zero
			// throws DivideByZeroException.
			var pageIndex = startIndex % count == 0 ? (startIndex / count) : (startIndex / count + 1);

			var recordFilterMessage = new RecordFilterMessage(startTime, endTime, organizationIds, terminalIds, assignedToMe, keyword, examRecordState);

			var request = new GetRecords1Request(_accountId, recordFilterMessage, pageIndex, count);
			// Blocks for the reply and passes 10000 as the timeout argument.
			var result = GetRecords1Success.Convert(_clientLeaf.Send(request, 10000));

			if (result != null)
			{
				foreach (var examRecord1 in result.TerminalRecords)
				{
					string id = examRecord1.Id;
					DateTime createTime = examRecord1.CreateTime.ToLocalTime();

					string patientId = examRecord1.PatientId;
					string firstName = examRecord1.PatientFirstName;
					string lastName = examRecord1.PatientLastName;

					string examId = examRecord1.ExamId;
					string accessionNumber = examRecord1.AccessionNumber;
					string organizationDescription = examRecord1.OrganizationDesc;
					string terminalDescription = examRecord1.TerminalDesc;

					// ExpertId is not read from the reply; it is always this client's account id.
					// CreateTime was converted to local time above.
					examrecords.Add(new ExamRecord()
					{
						PatientId = patientId,
						PatientFirstName = firstName,
						PatientLastName = lastName,
						OrgnizationDescription = organizationDescription,
						TerminalDescription = terminalDescription,
						CreateTime = createTime,
						ExamId = examId,
						AccessionNumber = accessionNumber,
						Id = id,
						ExpertId = _accountId,
						HasCarotid3D = examRecord1.HasCarotid3D,
					});
				}
			}

			return examrecords;
		}

		/// <summary>
		/// Same mapping as GetExamRecords, but it awaits SendAsync without a timeout argument.
		/// Changes to the copied fields need to be made in both methods.
		/// </summary>
		public async Task<IEnumerable<ExamRecord>> GetExamRecordsAsync(IExamRecordFilter examRecordFilter)
		{
			var examrecords = new List<ExamRecord>();

			DateTime startTime = examRecordFilter.StartTime;
			DateTime endTime = examRecordFilter.EndTime;
			string keyword = examRecordFilter.Keyword;
			IEnumerable<string> organizationIds = examRecordFilter.OrganizationIds;
			IEnumerable<string> terminalIds = examRecordFilter.TerminalIds;
			bool assignedToMe = examRecordFilter.AssignedToMe;
			RecordFilterType examRecordState = examRecordFilter.ExamRecordState;

			int startIndex = examRecordFilter.StartIndex;
			int count = examRecordFilter.Count;

			var pageIndex = startIndex % count == 0 ? (startIndex / count) : (startIndex / count + 1);

			var recordFilterMessage = new RecordFilterMessage(startTime, endTime, organizationIds, terminalIds, assignedToMe, keyword, examRecordState);

			var request = new GetRecords1Request(_accountId, recordFilterMessage, pageIndex, count);
			var result = GetRecords1Success.Convert(await _clientLeaf.SendAsync(request));

			if (result != null)
			{
				foreach (var examRecord1 in result.TerminalRecords)
				{
					string id = examRecord1.Id;
					DateTime createTime = examRecord1.CreateTime.ToLocalTime();

					string patientId = examRecord1.PatientId;
					string firstName = examRecord1.PatientFirstName;
					string lastName = examRecord1.PatientLastName;

					string examId = examRecord1.ExamId;
					string accessionNumber = examRecord1.AccessionNumber;
					string organizationDescription = examRecord1.OrganizationDesc;
					string terminalDescription = examRecord1.TerminalDesc;

					examrecords.Add(new ExamRecord()
					{
						PatientId = patientId,
						PatientFirstName = firstName,
						PatientLastName = lastName,
						OrgnizationDescription = organizationDescription,
						TerminalDescription = terminalDescription,
						CreateTime = createTime,
						ExamId = examId,
						AccessionNumber = accessionNumber,
						Id = id,
						ExpertId = _accountId,
						HasCarotid3D = examRecord1.HasCarotid3D
					});
				}
			}

			return examrecords;
		}

		/// <summary>
		/// Unlike the list methods, a reply that does not convert to GetExamRecord1Result throws
		/// InvalidOperationException. Id comes from the argument, not the reply, and HasCarotid3D
		/// is read from Has3DData.
		/// </summary>
		public ExamRecord GetExamRecord(string examRecordId)
		{
			var request = new GetExamRecord1Request(examRecordId);
			var result = GetExamRecord1Result.Convert(_clientLeaf.Send(request, 10000));

			if (result != null)
			{
				string id = examRecordId;
				DateTime createTime = result.CreateTime.ToLocalTime();

				string patientId = result.PatientId;
				string firstName = result.PatientFirstName;
				string lastName = result.PatientLastName;

				string examId = result.ExamId;
				string accessionNumber = result.AccessionNumber;
				string organizationDescription = result.OrganizationDesc;
				string terminalDescription = result.TerminalDesc;

				var examRecord = new ExamRecord()
				{
					PatientId = patientId,
					PatientFirstName = firstName,
					PatientLastName = lastName,
					OrgnizationDescription = organizationDescription,
					TerminalDescription = terminalDescription,
					CreateTime = createTime,
					ExamId = examId,
					AccessionNumber = accessionNumber,
					Id = id,
					ExpertId = _accountId,
					HasCarotid3D = result.Has3DData,
				};

				return examRecord;
			}
			else
			{
				throw new InvalidOperationException("GetExamRecord");
			}
		}

		/// <summary>
		/// Async twin of GetExamRecord with the same mapping; its exception message names the async
		/// method.
		/// </summary>
		public async Task<ExamRecord> GetExamRecordAsync(string examRecordId)
		{
			var request = new GetExamRecord1Request(examRecordId);
			var result = GetExamRecord1Result.Convert(await _clientLeaf.SendAsync(request));

			if (result != null)
			{
				string id = examRecordId;
				DateTime createTime = result.CreateTime.ToLocalTime();

				string patientId = result.PatientId;
				string firstName = result.PatientFirstName;
				string lastName = result.PatientLastName;

				string examId = result.ExamId;
				string accessionNumber = result.AccessionNumber;
				string organizationDescription = result.OrganizationDesc;
				string terminalDescription = result.TerminalDesc;

				var examRecord = new ExamRecord()
				{
					PatientId = patientId,
					PatientFirstName = firstName,
					PatientLastName = lastName,
					OrgnizationDescription = organizationDescription,
					TerminalDescription = terminalDescription,
					CreateTime = createTime,
					ExamId = examId,
					AccessionNumber = accessionNumber,
					Id = id,
					ExpertId = _accountId,
					HasCarotid3D = result.Has3DData,
				};

				return examRecord;
			}
			else
			{
				throw new InvalidOperationException("GetExamRecordAsync");
			}
		}

		/// <summary>
		/// Always asks for the full set by passing DateTime.MinValue as the nearest time, and
		/// numbers the items from 1 in reply order.
		/// </summary>
		public IEnumerable<ExamData> GetExamDatas(string examRecordId)
		{
			var examDatas = new List<ExamData>();

			var request = new GetPatientRecordDatasRequest3(examRecordId, DateTime.MinValue);
			// The null-conditional call skips sending when no leaf is set and hands null to
			// Convert.
			var result = GetPatientRecordDatasSuccess3.Convert(_clientLeaf?.Send(request, 10000));

			if (result != null)
			{
				var maxIndex = 1;

				// Patient info is carried forward. An item without its own PatientInfo reuses the
				// last one seen, and items before the first one get null, which the converter
				// replaces with an empty PatientInfo.
				ReportPatientInfoMessage patientInfo = null;

				foreach (var imageData in result.Datas)
				{
					if (imageData.PatientInfo != null)
					{
						patientInfo = imageData.PatientInfo;
					}

					// The post-increment passes the current number and then advances it, so three
					// items get indexes 1, 2 and 3. The converter overload is chosen at compile
					// time from the element type of Datas.
					var examData = ConvertExamDataMessageToExam(imageData, maxIndex++, patientInfo);
					examData.ExamRecordId = examRecordId;
					examDatas.Add(examData);
				}
			}

			return examDatas;
		}

		/// <summary>
		/// Returns an empty list without sending when there is no leaf or it is offline. A null
		/// nearest falls back to DateTime.MinValue. maxIndex seeds the numbering, so maxIndex 5
		/// with three items gives indexes 5, 6 and 7.
		/// </summary>
		public async Task<IEnumerable<ExamData>> GetExamDatasAsync(string examRecordId, DateTime? nearest = null, int maxIndex = 1)
		{
			var examDatas = new List<ExamData>();

			if (_clientLeaf != null && _clientLeaf.Online)
			{
				var request = new GetPatientRecordDatasRequest3(examRecordId, nearest.HasValue ? nearest.Value : DateTime.MinValue);
				var result = GetPatientRecordDatasSuccess3.Convert(await _clientLeaf.SendAsync(request, 10000));

				if (result != null)
				{
					ReportPatientInfoMessage patientInfo = null;

					foreach (var imageData in result.Datas)
					{
						if (imageData.PatientInfo != null)
						{
							patientInfo = imageData.PatientInfo;
						}

						var examData = ConvertExamDataMessageToExam(imageData, maxIndex++, patientInfo);
						examData.ExamRecordId = examRecordId;
						examDatas.Add(examData);
					}
				}
			}

			return examDatas;
		}
		/// <summary>
		/// Checks the raw response for null before converting it. A null response and one that is
		/// not a GetTerminalDataTargetUrlResult both end in InvalidOperationException.
		/// </summary>
		string GetStorageServerUrl()
		{
			var request = new GetTerminalDataTargetUrlRequest();
			var response = _clientLeaf.Send(request, 10000);
			if (response != null)
			{
				var result = GetTerminalDataTargetUrlResult.Convert(response);
				if (result != null)
				{
					return result.ServerUrl;
				}
			}

			throw new InvalidOperationException("GetStorageServerUrl failed");
		}

		/// <summary>
		/// Throws when the reply does not convert, so the failure reaches callers of
		/// DisplayServerUrl and of the display-channel methods.
		/// </summary>
		string GetDisplayServerUrl()
		{
			var request = new GetDisplayServerUrlRequest();

			var result = GetDisplayServerUrlResult.Convert(_clientLeaf.Send(request, 10000));
			if (result != null)
			{
				return result.ServerUrl;
			}

			throw new InvalidOperationException("GetDisplayServerUrl failed");
		}

		/// <summary>
		/// Uses the leaf passed in rather than the instance field. A token is applied to that leaf
		/// first, and the request is sent with it and the given timeout.
		/// </summary>
		public IEnumerable<byte[]> GetFiles(ClientLeaf clientLeaf, IList<string> fileNames, CancellationTokenSource cancelTokenSource = null, int timeout = 0)
		{
			var datas = new List<byte[]>();

			// If cancellation is already requested, an empty list is returned without touching the
			// connection.
			if (cancelTokenSource != null && cancelTokenSource.IsCancellationRequested)
			{
				return datas;
			}

			TransferToken token = clientLeaf.ApplyToken();

			var request = new GetFilesRequest(fileNames);
			Message response = clientLeaf.Send(token, request, timeout);
			var result = GetFilesSuccess.Convert(response);

			if (result != null)
			{
				foreach (IBuffer buffer in result.FileDatas)
				{
					// Cancellation is checked before and after copying each buffer. A cancel
					// partway through returns the files already copied rather than throwing, and
					// the buffer being copied when the cancel is seen is dropped.
					if (cancelTokenSource != null && cancelTokenSource.IsCancellationRequested)
					{
						break;
					}

					using (var stream = new System.IO.MemoryStream())
					{
						// Each buffer is written into a fresh memory stream and taken as an array,
						// giving one byte array per returned file in the reply's order.
						BufferSaver.Save(buffer, stream);

						if (cancelTokenSource != null && cancelTokenSource.IsCancellationRequested)
						{
							break;
						}

						datas.Add(stream.ToArray());
					}
				}
			}
			else
			{
				// Failure is reported in three tiers: first an error result's description, then
				// the numeric result code, then the message tag when the reply is not a result
				// message at all.
				var resultMessage = ResultMessage.Convert(response);
				if (resultMessage != null)
				{
					var errorResult = ErrorResult.From(resultMessage);
					if (errorResult != null)
					{
						throw new InvalidOperationException(errorResult.Description);
					}
					else
					{
						throw new InvalidOperationException(string.Format("Get files Failed, code: {0}", resultMessage.Code));
					}
				}
				else
				{
					throw new InvalidOperationException(string.Format("Get files Failed, tag: {0}", response.Tag));
				}
			}

			return datas;
		}

		/// <summary>
		/// Maps one data message to an ExamData. Patient and comment times are converted to local
		/// time, but the data's own CreateTime is copied as received.
		/// </summary>
		static ExamData ConvertExamDataMessageToExam(ImageDataMessage dataMessage, int index, ReportPatientInfoMessage reportPatientInfo)
		{
			PatientInfo patientInfo = null;

			if (reportPatientInfo != null)
			{
				var message1 = reportPatientInfo;
				patientInfo = new PatientInfo()
				{
					Id = message1.Id,
					PatientId = message1.PatientId,
					FirstName = message1.FirstName,
					LastName = message1.LastName,
					Birthday = message1.Birthday == null ? (DateTime?)null : message1.Birthday.Value.ToLocalTime(),
					IsMale = message1.IsMale,
					Height = message1.Height,
					Weight = message1.Weight
				};

				// The UR, GYN and OB parts are dereferenced directly, so a patient info message is
				// expected to carry all three; a missing one throws NullReferenceException.
				var urInfo = message1.PatientUrInfo;
				patientInfo.PatientUrInfo = new PatientURInfo()
				{
					PPSACoefficient = urInfo.PPSACoefficient,
					PSA = urInfo.PSA
				};

				var gynInfo = message1.PatientGynInfo;
				patientInfo.PatientGynInfo = new PatientGYNInfo()
				{
					AB = gynInfo.AB,
					Ectopic = gynInfo.Ectopic,
					Gravida = gynInfo.Gravida,
					LMP = gynInfo.LMP == null ? (DateTime?)null : gynInfo.LMP.Value.ToLocalTime(),
					Para = gynInfo.Para
				};

				var obInfo = message1.PatientObInfo;
				patientInfo.PatientObInfo = new PatientOBInfo()
				{
					AB = obInfo.AB,
					Ectopic = obInfo.Ectopic,
					Gravida = obInfo.Gravida,
					LMP = obInfo.LMP == null ? (DateTime?)null : obInfo.LMP.Value.ToLocalTime(),
					Para = obInfo.Para,
					BBT = obInfo.BBT == null ? (DateTime?)null : obInfo.BBT.Value.ToLocalTime(),
					EstimateDueDate = obInfo.EstimateDueDate == null ? (DateTime?)null : obInfo.EstimateDueDate.Value.ToLocalTime(),
					FetusNumber = obInfo.FetusNumber,
					GestationalAge = obInfo.GestationalAge,
					GestationalAgeOrigin = obInfo.GestationalAgeOrigin
				};
			}

			var examData = new ExamData()
			{
				Id = dataMessage.Id,
				Index = index,
				DataType = dataMessage.DataType,
				Application = dataMessage.Application == "From agent" ? TranslateHelper.Translate("FromAgent") : dataMessage.Application,
				PreviewFileTokenString = dataMessage.PreviewFileToken,
				PatientInfo = patientInfo == null ? new PatientInfo() : patientInfo,
				CreateTime = dataMessage.CreateTime,
			};

			foreach (var file in dataMessage.Files)
			{
				examData.Files.Add(new ExamDataFileInfo()
				{
					Id = file.Id,
					FileTokenString = file.FileName,
					ImageQuality = file.ImageQuality
				});
			}

			foreach (var comment in dataMessage.Comments)
			{
				examData.Comments.Add(new ExamDataComment()
				{
					Id = comment.Id,
					Content = comment.Description,
					CreateTime = comment.CreateTime.ToLocalTime(),
					Score = comment.Score ?? 0,
					ModifyTime = comment.ModifyTime.ToLocalTime(),
					CreatorId = comment.User.Id,
					ExamDataId = examData.Id,
				});
			}

			return examData;
		}

		/// <summary>
		/// Same mapping as the overload above, plus optional carotid 3D details. Changes to the
		/// shared fields need to be made in both overloads.
		/// </summary>
		static ExamData ConvertExamDataMessageToExam(ImageData2Message dataMessage, int index, ReportPatientInfoMessage reportPatientInfo)
		{
			PatientInfo patientInfo = null;

			if (reportPatientInfo != null)
			{
				var message1 = reportPatientInfo;
				patientInfo = new PatientInfo()
				{
					Id = message1.Id,
					PatientId = message1.PatientId,
					FirstName = message1.FirstName,
					LastName = message1.LastName,
					Birthday = message1.Birthday == null ? (DateTime?)null : message1.Birthday.Value.ToLocalTime(),
					IsMale = message1.IsMale,
					Height = message1.Height,
					Weight = message1.Weight
				};

				var urInfo = message1.PatientUrInfo;
				patientInfo.PatientUrInfo = new PatientURInfo()
				{
					PPSACoefficient = urInfo.PPSACoefficient,
					PSA = urInfo.PSA
				};

				var gynInfo = message1.PatientGynInfo;
				patientInfo.PatientGynInfo = new PatientGYNInfo()
				{
					AB = gynInfo.AB,
					Ectopic = gynInfo.Ectopic,
					Gravida = gynInfo.Gravida,
					LMP = gynInfo.LMP == null ? (DateTime?)null : gynInfo.LMP.Value.ToLocalTime(),
					Para = gynInfo.Para
				};

				var obInfo = message1.PatientObInfo;
				patientInfo.PatientObInfo = new PatientOBInfo()
				{
					AB = obInfo.AB,
					Ectopic = obInfo.Ectopic,
					Gravida = obInfo.Gravida,
					LMP = obInfo.LMP == null ? (DateTime?)null : obInfo.LMP.Value.ToLocalTime(),
					Para = obInfo.Para,
					BBT = obInfo.BBT == null ? (DateTime?)null : obInfo.BBT.Value.ToLocalTime(),
					EstimateDueDate = obInfo.EstimateDueDate == null ? (DateTime?)null : obInfo.EstimateDueDate.Value.ToLocalTime(),
					FetusNumber = obInfo.FetusNumber,
					GestationalAge = obInfo.GestationalAge,
					GestationalAgeOrigin = obInfo.GestationalAgeOrigin
				};
			}

			var examData = new ExamData()
			{
				Id = dataMessage.Id,
				Index = index,
				DataType = dataMessage.DataType,
				Application = dataMessage.Application == "From agent" ? TranslateHelper.Translate("FromAgent") : dataMessage.Application,
				PreviewFileTokenString = dataMessage.PreviewFileToken,
				PatientInfo = patientInfo == null ? new PatientInfo() : patientInfo,
				CreateTime = dataMessage.CreateTime,
			};

			// Carotid info is set only when the message carries it; otherwise CarotidInfo keeps
			// its ExamData default. Both file tokens are reduced to their name part by
			// GetFileTokenName.
			if (dataMessage.Carotid3DInfo != null)
			{
				var carotid3DInfo = new Carotid3DTokensInfo
				{
					Id = dataMessage.Id,
					SurfaceFileToken = GetFileTokenName(dataMessage.Carotid3DInfo.Carotid3DSurfaceFileToken),
					MdlFileToken = GetFileTokenName(dataMessage.Carotid3DInfo.Carotid3DMdlFileToken)
				};

				examData.CarotidInfo = new CarotidInfo
				{
					CarotidScanType = dataMessage.Carotid3DInfo.CarotidScanType,
					CarotidScanDirection = dataMessage.Carotid3DInfo.CarotidScanDirection,
					Carotid3DTokens = carotid3DInfo
				};
			}

			foreach (var file in dataMessage.Files)
			{
				examData.Files.Add(new ExamDataFileInfo()
				{
					Id = file.Id,
					FileTokenString = file.FileName,
					ImageQuality = file.ImageQuality
				});
			}

			foreach (var comment in dataMessage.Comments)
			{
				examData.Comments.Add(new ExamDataComment()
				{
					Id = comment.Id,
					Content = comment.Description,
					CreateTime = comment.CreateTime.ToLocalTime(),
					Score = comment.Score ?? 0,
					ModifyTime = comment.ModifyTime.ToLocalTime(),
					CreatorId = comment.User.Id,
					ExamDataId = examData.Id,
				});
			}

			return examData;
		}

		/// <summary>
		/// DisplayServerUrl may do a blocking network fetch the first time, so this call can block.
		/// The channel shares this instance's leaf.
		/// </summary>
		public IDisplayChannel CreateDisplayChannel(ExamData examData, ImageQuality imageQuality, string cacheFolder)
		{
			return new DisplayChannel(_clientLeaf, cacheFolder, examData, imageQuality, new TcpCreator(DisplayServerUrl()));
		}

		public async Task<IDisplayChannel> CreateDisplayChannelAsync(ExamData examData, ImageQuality imageQuality, string cacheFolder)
		{
			IDisplayChannel displayChannel = null;

			// Runs the possibly blocking URL fetch and the channel construction on the thread
			// pool. An exception from either surfaces through the awaited task.
			await Task.Run(() => 
			{
				displayChannel = new DisplayChannel(_clientLeaf, cacheFolder, examData, imageQuality, new TcpCreator(DisplayServerUrl()));
			});

			return displayChannel;
		}

		/// <summary>
		/// Clearing the static URLs affects every instance, and the next URL request fetches it
		/// again. After this, methods that use the leaf throw until Initialize runs again.
		/// </summary>
		public void Dispose()
		{
			_storageServerUrl = string.Empty;
			_displayServerUrl = string.Empty;

			_clientLeaf = null;
			_accountId = string.Empty;
		}

		/// <summary>
		/// Returns true only for an OK result. Any other code, or a reply that does not convert,
		/// gives false rather than an exception.
		/// </summary>
		public async Task<bool> CheckRecordFinishedOrNotAsync(string examRecordId)
		{
			var request = new CheckFinishedRecordRequest( _accountId, examRecordId);
			var resultMessage = ResultMessage.Convert(await _clientLeaf.SendAsync(request));
			return (resultMessage == CCR.OK);
		}

		/// <summary>
		/// Throws on any result other than OK. The blocking twin below behaves the same way but
		/// calls Send without a timeout argument.
		/// </summary>
		public async Task FinishExamRecordAsync(string examRecordId)
		{
			var request = new FinishRecordRequest(_accountId, examRecordId);
			var resultMessage = ResultMessage.Convert(await _clientLeaf.SendAsync(request));
			if (resultMessage != CCR.OK)
			{
				throw new InvalidOperationException("FinishExamRecordAsync");
			}
		}

		public void FinishExamRecord(string examRecordId)
		{
			var request = new FinishRecordRequest(_accountId, examRecordId);
			var resultMessage = ResultMessage.Convert(_clientLeaf.Send(request));
			if (resultMessage != CCR.OK)
			{
				throw new InvalidOperationException("FinishExamRecord");
			}
		}

		/// <summary>
		/// Undoes finishing by sending a delete-finished request for this account and record; any
		/// result other than OK throws.
		/// </summary>
		public async Task RecoverFinishedExamRecordAsync(string examRecordId)
		{
			var request = new DeleteFinishedRecordRequest(_accountId, examRecordId);
			var resultMessage = ResultMessage.Convert(await _clientLeaf.SendAsync(request));
			if (resultMessage != CCR.OK)
			{
				throw new InvalidOperationException("RecoverFinishedExamRecord");
			}
		}

		/// <summary>
		/// Builds the returned comment straight from the reply, so its times are not converted to
		/// local time and its ExamDataId is left unset, unlike comments loaded through
		/// ConvertExamDataMessageToExam. A missing score becomes 0.
		/// </summary>
		public async Task<ExamDataComment> AddExamDataCommentAsync(string examDataId, double score, string comment)
		{
			var request = new AddRecordDataCommentRequest(_accountId, examDataId, score, comment);
			var message = AddRecordDataCommentSuccess.Convert(await _clientLeaf.SendAsync(request));
			if (message != null)
			{
				var result = message.TerminalDataComment;

				return new ExamDataComment()
				{
					Id = result.Id,
					Score = result.Score ?? 0,
					Content = result.Description,
					CreateTime = result.CreateTime,
					ModifyTime = result.ModifyTime,
					CreatorId = result.User.Id,
				};
			}
			else
			{
				throw new InvalidOperationException("AddExamDataComment");
			}
		}

		/// <summary>
		/// Returns the server's new modify time as sent, without local conversion. A reply that
		/// does not convert throws.
		/// </summary>
		public async Task<DateTime> UpdateExamDataCommentAsync(string examDataCommentId, double score, string comment)
		{
			var request = new UpdateRecordDataCommentRequest(examDataCommentId, score, comment);
			var message = UpdateRecordDataCommentSuccess.Convert(await _clientLeaf.SendAsync(request));
			if (message != null)
			{
				return message.ModifyTime;
			}
			else
			{
				throw new InvalidOperationException("UpdateExamDataComment.");
			}
		}

		public async Task DeleteExamDataCommentAsync(string examDataCommentId)
		{
			var request = new DeleteRecordDataCommentRequest(examDataCommentId);
			var response = await _clientLeaf.SendAsync(request);
			// Only an OK result counts as success; a missing response or any other result fails.
			if (ResultMessage.Convert(response) != CCR.OK)
			{
				throw new InvalidOperationException("DeleteExamDataComment");
			}
		}

		// CCR.OK
		public async Task<bool> DeleteTerminalRecordAsync(string examRecordId, bool isFinish)
		{
			// Reports failure as false instead of throwing, unlike the finish and comment commands
			// above.
			var request = new DeleteRecordRequest(examRecordId, isFinish);
			var response = await _clientLeaf.SendAsync(request);
			var resultMessage = ResultMessage.Convert(response);
			if (resultMessage == CCR.OK)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Keeps the part after the slash only when the token splits into exactly two parts:
		/// "abc/def" gives "def", while "a/b/c" or a token with no slash comes back unchanged. Null
		/// or empty input is returned as is.
		/// </summary>
		static string GetFileTokenName(string fileToken)
		{
			var name = fileToken;
			if (string.IsNullOrEmpty(fileToken))
			{
				return name;
			}
			var array = fileToken.Split('/');
			if (array.Length == 2)
			{
				name = array[1];
			}
			return name;
		}
	}
}
