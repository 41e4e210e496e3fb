/*
 * Defines the after-sales message tags as a fixed set of static MessageTag properties and builds
 * them once, on demand. InitializeTags fills each property with an AfterSalesTag. That tag is made
 * from the AfterSalesTagId member of the same name and a TransferType for the kind of value it
 * carries: Dictionary for request, result and notification envelopes, List for collections, and
 * String, Integer, DateTime, Double, Bool or Binary for single values. Until InitializeTags has
 * run, every property is null, so code in this assembly must call it before reading any tag. The
 * private _initialized flag makes later calls do nothing.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
	/// <summary>
	/// Internal subclass that builds the after-sales tag set from AfterSalesTagId values. Outside
	/// the assembly these instances are seen only through the MessageTag type of the AfterSalesTags
	/// properties.
	/// </summary>
	internal class AfterSalesTag : MessageTag
	{
		/// <summary>
		/// The enum value cast to int becomes the numeric id, and its ToString form becomes the
		/// name, so for AfterSalesTagId.PageSize the name passed on is "PageSize". Renaming an enum
		/// member therefore changes the tag name, and changing its numeric value changes the id.
		/// </summary>
		public AfterSalesTag(AfterSalesTagId id, TransferType type) : base((int)id, id.ToString(), type)
		{
		}
	}

	/// <summary>
	/// Public so other assemblies can read the tags, while the private setters and the internal
	/// InitializeTags keep their creation inside this assembly.
	/// </summary>
	public static class AfterSalesTags
	{
		/// <summary>
		/// Like every property below, this one holds null until InitializeTags assigns it. Its
		/// private setter means only code in this class can replace it.
		/// </summary>
		public static MessageTag GetStorageServer { get; private set; }

		public static MessageTag GetStorageServerResult { get; private set; }

		public static MessageTag StorageServerUrl { get; private set; }

		/// <summary>
		/// Every tag whose name ends in Request, Result or Notification is built with
		/// TransferType.Dictionary, so its value is a dictionary rather than a single field.
		/// </summary>
		public static MessageTag FindTerminalsRequest { get; private set; }

		public static MessageTag FindTerminalsResult { get; private set; }

		public static MessageTag UserId { get; private set; }

		/// <summary>
		/// One of seven List-typed tags; the others are TerminalIds, PatchIds, TerminalsStatus,
		/// Patches, ScriptInfos and AdditionParameters.
		/// </summary>
		public static MessageTag Terminals { get; private set; }

		public static MessageTag TerminalInfo { get; private set; }

		public static MessageTag TerminalName { get; private set; }

		public static MessageTag OrganizationName { get; private set; }

		public static MessageTag GetTerminalsStatusRequest { get; private set; }

		public static MessageTag TerminalIds { get; private set; }

		public static MessageTag GetTerminalsStatusResult { get; private set; }

		/// <summary>
		/// NewPatch, RemovePatch, Patch and TerminalInfo have no Request or Result suffix, yet they
		/// are Dictionary-typed as well.
		/// </summary>
		public static MessageTag NewPatch { get; private set; }

		public static MessageTag RemovePatch { get; private set; }

		public static MessageTag PatchName { get; private set; }

		public static MessageTag MinVersion { get; private set; }

		public static MessageTag MaxVersion { get; private set; }

		public static MessageTag Description { get; private set; }

		public static MessageTag FileToken { get; private set; }

		public static MessageTag DuplicatedNameResult { get; private set; }

		public static MessageTag PatchIds { get; private set; }

		public static MessageTag RemoteControlNotification { get; private set; }

		public static MessageTag TerminalId { get; private set; }

		public static MessageTag RemoteControlRequest { get; private set; }

		public static MessageTag PatchId { get; private set; }

		public static MessageTag PushPatchRequest { get; private set; }

		public static MessageTag PushPatchNotification { get; private set; }

		public static MessageTag TerminalsStatus { get; private set; }

		/// <summary>
		/// Carried as an Integer, unlike TerminalStatusMessage below, which is a Dictionary.
		/// </summary>
		public static MessageTag TerminalState { get; private set; }

		public static MessageTag TerminalStatusMessage { get; private set; }

		public static MessageTag CheckPatchNameRequest { get; private set; }

		public static MessageTag FindPatchesRequest { get; private set; }

		public static MessageTag FindPatchesResult { get; private set; }

		public static MessageTag Patches { get; private set; }

		/// <summary>
		/// CreateTime, StartTime and EndTime are the three tags built with TransferType.DateTime.
		/// </summary>
		public static MessageTag CreateTime { get; private set; }

		public static MessageTag Patch { get; private set; }

		public static MessageTag TotalCount { get; private set; }

		/// <summary>
		/// PageIndex, PageSize and TotalCount are all built with TransferType.Integer.
		/// </summary>
		public static MessageTag PageIndex { get; private set; }

		public static MessageTag PageSize { get; private set; }

		public static MessageTag Keyword { get; private set; }

		public static MessageTag SoftwareVersion { get; private set; }

		public static MessageTag TerminalModel { get; private set; }

		public static MessageTag Capability { get; private set; }

		public static MessageTag UpdateTerminalInfo { get; private set; }

		/// <summary>
		/// Dictionary-typed even though the name reads like a single status value.
		/// </summary>
		public static MessageTag TerminalNotFound { get; private set; }

		/// <summary>
		/// One of two Binary tags, the other being FileData, so code reading it must expect the
		/// Binary transfer type rather than a string or dictionary.
		/// </summary>
		public static MessageTag Parameters { get; private set; }

		public static MessageTag FromTerminalNotification { get; private set; }

		public static MessageTag RemoteControlCompleteRequest { get; private set; }

		public static MessageTag FromTerminalRequest { get; private set; }

		public static MessageTag Size { get; private set; }

		public static MessageTag FindUserInfoRequest { get; private set; }

		public static MessageTag FindUserInfoResult { get; private set; }

		public static MessageTag UpdatePatchInfoRequest { get; private set; }

		public static MessageTag UserName { get; private set; }

		public static MessageTag StartTime { get; private set; }

		public static MessageTag EndTime { get; private set; }

		public static MessageTag Path { get; private set; }

		/// <summary>
		/// Integer-typed, as is Loops below.
		/// </summary>
		public static MessageTag Arg { get; private set; }

		public static MessageTag Loops { get; private set; }

		public static MessageTag GetLogRequest { get; private set; }

		public static MessageTag PushPatchByNameRequest { get; private set; }

		public static MessageTag ExcuteApiRequest { get; private set; }

		public static MessageTag ExcuteApiNotification { get; private set; }

		public static MessageTag ConnectRequest { get; private set; }

		public static MessageTag DisconnectRequest { get; private set; }

		public static MessageTag ProcessReslut { get; private set; }

		public static MessageTag ConnectNotification { get; private set; }

		public static MessageTag DisconnectNotification { get; private set; }

		public static MessageTag PushPatchByNameNotification { get; private set; }

		public static MessageTag ProcessNotification { get; private set; }

		public static MessageTag GetLogNotification { get; private set; }

		public static MessageTag UpdateApiRequest { get; private set; }

		public static MessageTag UpdateApiNotification { get; private set; }

		public static MessageTag ApiContent { get; private set; }

		public static MessageTag DetailType { get; private set; }

		/// <summary>
		/// The only tag given TransferType.Double; every other numeric tag in this set uses
		/// Integer.
		/// </summary>
		public static MessageTag Percent { get; private set; }

		public static MessageTag TaskType { get; private set; }

		public static MessageTag TaskStatus { get; private set; }

		public static MessageTag TargetId { get; private set; }

		public static MessageTag SenderId { get; private set; }

		public static MessageTag ProcessSource { get; private set; }

		/// <summary>
		/// The only tag in the set built with TransferType.Bool.
		/// </summary>
		public static MessageTag Failed { get; private set; }

		public static MessageTag TerminalForceDisconnectRequest { get; private set; }

		public static MessageTag TerminalForceDisconnectNotification { get; private set; }

		public static MessageTag DisconnectType { get; private set; }

		public static MessageTag AddScriptRequest { get; private set; }

		public static MessageTag ScriptName { get; private set; }

		public static MessageTag ScriptDescription { get; private set; }

		public static MessageTag ScriptVersion { get; private set; }

		public static MessageTag ScriptId { get; private set; }

		public static MessageTag UpdateScriptRequest { get; private set; }

		public static MessageTag DeleteScriptRequest { get; private set; }

		public static MessageTag GetAllScriptRequest { get; private set; }

		public static MessageTag ScriptInfo { get; private set; }

		public static MessageTag GetAllScriptResult { get; private set; }

		public static MessageTag ScriptInfos { get; private set; }

		public static MessageTag RunScriptRequest { get; private set; }

		public static MessageTag AdditionParameterMessage { get; private set; }

		public static MessageTag RunScriptNotification { get; private set; }

		/// <summary>
		/// ParameterName, ParameterType and ParameterValue are all String tags, so a parameter's
		/// type and its value are both sent as text.
		/// </summary>
		public static MessageTag ParameterName { get; private set; }

		public static MessageTag ParameterType { get; private set; }

		public static MessageTag ParameterValue { get; private set; }

		/// <summary>
		/// A List, while AdditionParameterMessage above is a Dictionary.
		/// </summary>
		public static MessageTag AdditionParameters { get; private set; }

		public static MessageTag ScriptReturnRequest { get; private set; }

		public static MessageTag TestCreateNewRequqst { get; private set; }

		public static MessageTag TestProperty1 { get; private set; }

		public static MessageTag TestProperty2 { get; private set; }

		public static MessageTag RemoteMaintenanceType { get; private set; }

		public static MessageTag FindScriptRequest { get; private set; }

		public static MessageTag FindScriptResult { get; private set; }

		/// <summary>
		/// Binary like Parameters, while FileSize below is an Integer.
		/// </summary>
		public static MessageTag FileData { get; private set; }

		public static MessageTag FileSize { get; private set; }

		public static MessageTag SerialNumber { get; private set; }

		/// <summary>
		/// Builds every tag exactly once. Call it before reading any property of this class,
		/// because a read that happens first returns null. A new tag needs both a property above
		/// and an assignment inside the if block, placed before the flag is set, or it stays null.
		/// </summary>
		internal static void InitializeTags()
		{
			// Guard that turns repeat calls into no-ops, so the tag objects built on the first
			// call stay the same instances afterwards.
			if (!AfterSalesTags._initialized)
			{
				// Each assignment pairs a property with the enum member of the same name, so the
				// MessageTag name equals the property name. The TransferType chosen in this block
				// fixes the kind of value each tag carries.
				AfterSalesTags.GetStorageServer = new AfterSalesTag(AfterSalesTagId.GetStorageServer, TransferType.Dictionary);
				AfterSalesTags.GetStorageServerResult = new AfterSalesTag(AfterSalesTagId.GetStorageServerResult, TransferType.Dictionary);
				AfterSalesTags.StorageServerUrl = new AfterSalesTag(AfterSalesTagId.StorageServerUrl, TransferType.String);
				AfterSalesTags.FindTerminalsRequest = new AfterSalesTag(AfterSalesTagId.FindTerminalsRequest, TransferType.Dictionary);
				AfterSalesTags.FindTerminalsResult = new AfterSalesTag(AfterSalesTagId.FindTerminalsResult, TransferType.Dictionary);
				AfterSalesTags.UserId = new AfterSalesTag(AfterSalesTagId.UserId, TransferType.String);
				// List-typed, while TerminalInfo two lines down is a Dictionary.
				AfterSalesTags.Terminals = new AfterSalesTag(AfterSalesTagId.Terminals, TransferType.List);
				AfterSalesTags.TerminalInfo = new AfterSalesTag(AfterSalesTagId.TerminalInfo, TransferType.Dictionary);
				AfterSalesTags.TerminalName = new AfterSalesTag(AfterSalesTagId.TerminalName, TransferType.String);
				AfterSalesTags.OrganizationName = new AfterSalesTag(AfterSalesTagId.OrganizationName, TransferType.String);
				AfterSalesTags.GetTerminalsStatusRequest = new AfterSalesTag(AfterSalesTagId.GetTerminalsStatusRequest, TransferType.Dictionary);
				AfterSalesTags.GetTerminalsStatusResult = new AfterSalesTag(AfterSalesTagId.GetTerminalsStatusResult, TransferType.Dictionary);
				// TerminalIds is assigned after GetTerminalsStatusResult although it is declared
				// before it. Each statement builds an independent object from its own arguments,
				// so the order inside this block does not change which tag a property gets.
				AfterSalesTags.TerminalIds = new AfterSalesTag(AfterSalesTagId.TerminalIds, TransferType.List);
				AfterSalesTags.NewPatch = new AfterSalesTag(AfterSalesTagId.NewPatch, TransferType.Dictionary);
				AfterSalesTags.RemovePatch = new AfterSalesTag(AfterSalesTagId.RemovePatch, TransferType.Dictionary);
				AfterSalesTags.PatchName = new AfterSalesTag(AfterSalesTagId.PatchName, TransferType.String);
				AfterSalesTags.MinVersion = new AfterSalesTag(AfterSalesTagId.MinVersion, TransferType.String);
				AfterSalesTags.MaxVersion = new AfterSalesTag(AfterSalesTagId.MaxVersion, TransferType.String);
				AfterSalesTags.Description = new AfterSalesTag(AfterSalesTagId.Description, TransferType.String);
				AfterSalesTags.FileToken = new AfterSalesTag(AfterSalesTagId.FileToken, TransferType.String);
				AfterSalesTags.DuplicatedNameResult = new AfterSalesTag(AfterSalesTagId.DuplicatedNameResult, TransferType.Dictionary);
				AfterSalesTags.PatchIds = new AfterSalesTag(AfterSalesTagId.PatchIds, TransferType.List);
				AfterSalesTags.RemoteControlNotification = new AfterSalesTag(AfterSalesTagId.RemoteControlNotification, TransferType.Dictionary);
				AfterSalesTags.TerminalId = new AfterSalesTag(AfterSalesTagId.TerminalId, TransferType.String);
				AfterSalesTags.RemoteControlRequest = new AfterSalesTag(AfterSalesTagId.RemoteControlRequest, TransferType.Dictionary);
				AfterSalesTags.PatchId = new AfterSalesTag(AfterSalesTagId.PatchId, TransferType.String);
				AfterSalesTags.PushPatchRequest = new AfterSalesTag(AfterSalesTagId.PushPatchRequest, TransferType.Dictionary);
				AfterSalesTags.PushPatchNotification = new AfterSalesTag(AfterSalesTagId.PushPatchNotification, TransferType.Dictionary);
				AfterSalesTags.TerminalsStatus = new AfterSalesTag(AfterSalesTagId.TerminalsStatus, TransferType.List);
				// Integer, like TaskType, TaskStatus, DetailType, DisconnectType, ProcessSource
				// and RemoteMaintenanceType further down.
				AfterSalesTags.TerminalState = new AfterSalesTag(AfterSalesTagId.TerminalState, TransferType.Integer);
				AfterSalesTags.TerminalStatusMessage = new AfterSalesTag(AfterSalesTagId.TerminalStatusMessage, TransferType.Dictionary);
				AfterSalesTags.CheckPatchNameRequest = new AfterSalesTag(AfterSalesTagId.CheckPatchNameRequest, TransferType.Dictionary);
				AfterSalesTags.FindPatchesRequest = new AfterSalesTag(AfterSalesTagId.FindPatchesRequest, TransferType.Dictionary);
				AfterSalesTags.FindPatchesResult = new AfterSalesTag(AfterSalesTagId.FindPatchesResult, TransferType.Dictionary);
				AfterSalesTags.Patches = new AfterSalesTag(AfterSalesTagId.Patches, TransferType.List);
				// First of the three DateTime tags; StartTime and EndTime follow later in the
				// block.
				AfterSalesTags.CreateTime = new AfterSalesTag(AfterSalesTagId.CreateTime, TransferType.DateTime);
				AfterSalesTags.Patch = new AfterSalesTag(AfterSalesTagId.Patch, TransferType.Dictionary);
				AfterSalesTags.TotalCount = new AfterSalesTag(AfterSalesTagId.TotalCount, TransferType.Integer);
				AfterSalesTags.PageIndex = new AfterSalesTag(AfterSalesTagId.PageIndex, TransferType.Integer);
				AfterSalesTags.PageSize = new AfterSalesTag(AfterSalesTagId.PageSize, TransferType.Integer);
				AfterSalesTags.Keyword = new AfterSalesTag(AfterSalesTagId.Keyword, TransferType.String);
				AfterSalesTags.SoftwareVersion = new AfterSalesTag(AfterSalesTagId.SoftwareVersion, TransferType.String);
				AfterSalesTags.TerminalModel = new AfterSalesTag(AfterSalesTagId.TerminalModel, TransferType.String);
				AfterSalesTags.Capability = new AfterSalesTag(AfterSalesTagId.Capability, TransferType.String);
				AfterSalesTags.UpdateTerminalInfo = new AfterSalesTag(AfterSalesTagId.UpdateTerminalInfo, TransferType.Dictionary);
				AfterSalesTags.TerminalNotFound = new AfterSalesTag(AfterSalesTagId.TerminalNotFound, TransferType.Dictionary);
				// Binary rather than Dictionary, although most names here that refer to structured
				// data are built as dictionaries.
				AfterSalesTags.Parameters = new AfterSalesTag(AfterSalesTagId.Parameters, TransferType.Binary);
				AfterSalesTags.FromTerminalNotification = new AfterSalesTag(AfterSalesTagId.FromTerminalNotification, TransferType.Dictionary);
				AfterSalesTags.RemoteControlCompleteRequest = new AfterSalesTag(AfterSalesTagId.RemoteControlCompleteRequest, TransferType.Dictionary);
				AfterSalesTags.FromTerminalRequest = new AfterSalesTag(AfterSalesTagId.FromTerminalRequest, TransferType.Dictionary);
				AfterSalesTags.Size = new AfterSalesTag(AfterSalesTagId.Size, TransferType.Integer);
				AfterSalesTags.FindUserInfoRequest = new AfterSalesTag(AfterSalesTagId.FindUserInfoRequest, TransferType.Dictionary);
				AfterSalesTags.FindUserInfoResult = new AfterSalesTag(AfterSalesTagId.FindUserInfoResult, TransferType.Dictionary);
				AfterSalesTags.UpdatePatchInfoRequest = new AfterSalesTag(AfterSalesTagId.UpdatePatchInfoRequest, TransferType.Dictionary);
				AfterSalesTags.UserName = new AfterSalesTag(AfterSalesTagId.UserName, TransferType.String);
				AfterSalesTags.StartTime = new AfterSalesTag(AfterSalesTagId.StartTime, TransferType.DateTime);
				AfterSalesTags.EndTime = new AfterSalesTag(AfterSalesTagId.EndTime, TransferType.DateTime);
				AfterSalesTags.Path = new AfterSalesTag(AfterSalesTagId.Path, TransferType.String);
				AfterSalesTags.Arg = new AfterSalesTag(AfterSalesTagId.Arg, TransferType.Integer);
				AfterSalesTags.Loops = new AfterSalesTag(AfterSalesTagId.Loops, TransferType.Integer);
				AfterSalesTags.GetLogRequest = new AfterSalesTag(AfterSalesTagId.GetLogRequest, TransferType.Dictionary);
				AfterSalesTags.PushPatchByNameRequest = new AfterSalesTag(AfterSalesTagId.PushPatchByNameRequest, TransferType.Dictionary);
				AfterSalesTags.ExcuteApiRequest = new AfterSalesTag(AfterSalesTagId.ExcuteApiRequest, TransferType.Dictionary);
				AfterSalesTags.ExcuteApiNotification = new AfterSalesTag(AfterSalesTagId.ExcuteApiNotification, TransferType.Dictionary);
				AfterSalesTags.ConnectRequest = new AfterSalesTag(AfterSalesTagId.ConnectRequest, TransferType.Dictionary);
				AfterSalesTags.DisconnectRequest = new AfterSalesTag(AfterSalesTagId.DisconnectRequest, TransferType.Dictionary);
				AfterSalesTags.ProcessReslut = new AfterSalesTag(AfterSalesTagId.ProcessReslut, TransferType.Dictionary);
				AfterSalesTags.ConnectNotification = new AfterSalesTag(AfterSalesTagId.ConnectNotification, TransferType.Dictionary);
				AfterSalesTags.DisconnectNotification = new AfterSalesTag(AfterSalesTagId.DisconnectNotification, TransferType.Dictionary);
				AfterSalesTags.PushPatchByNameNotification = new AfterSalesTag(AfterSalesTagId.PushPatchByNameNotification, TransferType.Dictionary);
				AfterSalesTags.ProcessNotification = new AfterSalesTag(AfterSalesTagId.ProcessNotification, TransferType.Dictionary);
				AfterSalesTags.GetLogNotification = new AfterSalesTag(AfterSalesTagId.GetLogNotification, TransferType.Dictionary);
				AfterSalesTags.UpdateApiRequest = new AfterSalesTag(AfterSalesTagId.UpdateApiRequest, TransferType.Dictionary);
				AfterSalesTags.UpdateApiNotification = new AfterSalesTag(AfterSalesTagId.UpdateApiNotification, TransferType.Dictionary);
				AfterSalesTags.ApiContent = new AfterSalesTag(AfterSalesTagId.ApiContent, TransferType.String);
				AfterSalesTags.DetailType = new AfterSalesTag(AfterSalesTagId.DetailType, TransferType.Integer);
				// The single Double assignment in the block.
				AfterSalesTags.Percent = new AfterSalesTag(AfterSalesTagId.Percent, TransferType.Double);
				AfterSalesTags.TaskType = new AfterSalesTag(AfterSalesTagId.TaskType, TransferType.Integer);
				AfterSalesTags.TaskStatus = new AfterSalesTag(AfterSalesTagId.TaskStatus, TransferType.Integer);
				AfterSalesTags.TargetId = new AfterSalesTag(AfterSalesTagId.TargetId, TransferType.String);
				AfterSalesTags.SenderId = new AfterSalesTag(AfterSalesTagId.SenderId, TransferType.String);
				AfterSalesTags.ProcessSource = new AfterSalesTag(AfterSalesTagId.ProcessSource, TransferType.Integer);
				// The single Bool assignment in the block.
				AfterSalesTags.Failed = new AfterSalesTag(AfterSalesTagId.Failed, TransferType.Bool);
				AfterSalesTags.TerminalForceDisconnectRequest = new AfterSalesTag(AfterSalesTagId.TerminalForceDisconnectRequest, TransferType.Dictionary);
				AfterSalesTags.TerminalForceDisconnectNotification = new AfterSalesTag(AfterSalesTagId.TerminalForceDisconnectNotification, TransferType.Dictionary);
				AfterSalesTags.DisconnectType = new AfterSalesTag(AfterSalesTagId.DisconnectType, TransferType.Integer);
				AfterSalesTags.AddScriptRequest = new AfterSalesTag(AfterSalesTagId.AddScriptRequest, TransferType.Dictionary);
				AfterSalesTags.ScriptName = new AfterSalesTag(AfterSalesTagId.ScriptName, TransferType.String);
				AfterSalesTags.ScriptDescription = new AfterSalesTag(AfterSalesTagId.ScriptDescription, TransferType.String);
				AfterSalesTags.ScriptVersion = new AfterSalesTag(AfterSalesTagId.ScriptVersion, TransferType.String);
				AfterSalesTags.ScriptId = new AfterSalesTag(AfterSalesTagId.ScriptId, TransferType.String);
				AfterSalesTags.UpdateScriptRequest = new AfterSalesTag(AfterSalesTagId.UpdateScriptRequest, TransferType.Dictionary);
				AfterSalesTags.DeleteScriptRequest = new AfterSalesTag(AfterSalesTagId.DeleteScriptRequest, TransferType.Dictionary);
				AfterSalesTags.GetAllScriptRequest = new AfterSalesTag(AfterSalesTagId.GetAllScriptRequest, TransferType.Dictionary);
				AfterSalesTags.ScriptInfo = new AfterSalesTag(AfterSalesTagId.ScriptInfo, TransferType.Dictionary);
				AfterSalesTags.GetAllScriptResult = new AfterSalesTag(AfterSalesTagId.GetAllScriptResult, TransferType.Dictionary);
				AfterSalesTags.ScriptInfos = new AfterSalesTag(AfterSalesTagId.ScriptInfos, TransferType.List);
				AfterSalesTags.RunScriptRequest = new AfterSalesTag(AfterSalesTagId.RunScriptRequest, TransferType.Dictionary);
				AfterSalesTags.AdditionParameterMessage = new AfterSalesTag(AfterSalesTagId.AdditionParameterMessage, TransferType.Dictionary);
				AfterSalesTags.RunScriptNotification = new AfterSalesTag(AfterSalesTagId.RunScriptNotification, TransferType.Dictionary);
				AfterSalesTags.ParameterName = new AfterSalesTag(AfterSalesTagId.ParameterName, TransferType.String);
				AfterSalesTags.ParameterType = new AfterSalesTag(AfterSalesTagId.ParameterType, TransferType.String);
				AfterSalesTags.ParameterValue = new AfterSalesTag(AfterSalesTagId.ParameterValue, TransferType.String);
				// List-typed, in contrast to AdditionParameterMessage, which is built as a
				// Dictionary a few lines earlier.
				AfterSalesTags.AdditionParameters = new AfterSalesTag(AfterSalesTagId.AdditionParameters, TransferType.List);
				AfterSalesTags.ScriptReturnRequest = new AfterSalesTag(AfterSalesTagId.ScriptReturnRequest, TransferType.Dictionary);
				AfterSalesTags.TestCreateNewRequqst = new AfterSalesTag(AfterSalesTagId.TestCreateNewRequqst, TransferType.Dictionary);
				AfterSalesTags.TestProperty1 = new AfterSalesTag(AfterSalesTagId.TestProperty1, TransferType.String);
				AfterSalesTags.TestProperty2 = new AfterSalesTag(AfterSalesTagId.TestProperty2, TransferType.String);
				AfterSalesTags.RemoteMaintenanceType = new AfterSalesTag(AfterSalesTagId.RemoteMaintenanceType, TransferType.Integer);
				AfterSalesTags.FindScriptRequest = new AfterSalesTag(AfterSalesTagId.FindScriptRequest, TransferType.Dictionary);
				AfterSalesTags.FindScriptResult = new AfterSalesTag(AfterSalesTagId.FindScriptResult, TransferType.Dictionary);
				// Second Binary tag, paired in type with Parameters.
				AfterSalesTags.FileData = new AfterSalesTag(AfterSalesTagId.FileData, TransferType.Binary);
				AfterSalesTags.FileSize = new AfterSalesTag(AfterSalesTagId.FileSize, TransferType.Integer);
				AfterSalesTags.SerialNumber = new AfterSalesTag(AfterSalesTagId.SerialNumber, TransferType.String);
				// Set only after every property is assigned, so a call that returns normally
				// leaves no tag null. If a constructor throws partway, the flag stays false, and a
				// later call rebuilds all the tags from the start, reassigning any that were
				// already set.
				AfterSalesTags._initialized = true;
			}
		}

		/// <summary>
		/// Defaults to false, so the first InitializeTags call does the work; nothing in this class
		/// resets it once it is true.
		/// </summary>
		private static bool _initialized;
	}
}
