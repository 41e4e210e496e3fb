/*
 * Builds registries of message tags for several protocol areas. Each registry class holds one
 * static property per tag and fills all of them in its InitializeTags method, pairing an enum
 * identifier with the TransferType its value uses. The tag classes AssignTerminalTag, CarotidTag
 * and ChatTag derive from MessageTag and pass the base constructor three things: the enum's
 * numeric value, the enum member's name as text, and the transfer type. A registry's properties
 * stay null until its InitializeTags has run, so callers must invoke it before reading any tag.
 * Later calls return at once, so the first instances are kept.
 */
using System;
using System.Collections.Generic;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
	/// <summary>
	/// Message tags that may be of interest even to generic messages and which are shared 
	/// by several types of messages... or merely need to be acccessible in a simple way.
	/// </summary>
	class APITags
	{
		/// <summary>
		/// Set to true only at the end of InitializeTags. It guards against building the tags
		/// twice, so every reader sees the same instances from the first successful run onward.
		/// </summary>
		static bool _initialized = false;
		/// <summary>
		/// initialize the static tags.
		/// </summary>
		internal static void InitializeTags()
		{
			// Calls after the first skip the whole block. Without this guard, each call would
			// replace every property with a new APITag, and code holding an older instance would
			// keep a different object from the one the property returns.
			if (!_initialized)
            {
				// Each APITag pairs one APITagId member with the TransferType of that tag's value.
				// Request and result tags in this registry are created as Dictionary, while the
				// single fields beside them, such as ReportId and ServerUrl, are created as
				// String.
				FindReportByIdRequest = new APITag(APITagId.FindReportByIdRequest, TransferType.Dictionary);
				FindReportByIdResult = new APITag(APITagId.FindReportByIdResult, TransferType.Dictionary);
				ReportId = new APITag(APITagId.ReportId, TransferType.String);
				FindApiStorageServerRequest = new APITag(APITagId.FindApiStorageServerRequest, TransferType.Dictionary);
				FindApiStorageServerResult = new APITag(APITagId.FindApiStorageServerResult, TransferType.Dictionary);
				ServerUrl = new APITag(APITagId.ServerUrl, TransferType.String);
				FindExamDatasRequest = new APITag(APITagId.FindExamDatasRequest, TransferType.Dictionary);
				FindExamDatasResult = new APITag(APITagId.FindExamDatasResult, TransferType.Dictionary);
				// The "not exist" results are Dictionary-typed like the other results, so they are
				// built as whole messages rather than as plain flag or string fields.
				PatientNotExistResult = new APITag(APITagId.PatientNotExistResult, TransferType.Dictionary);
				ExamNotExistResult = new APITag(APITagId.ExamNotExistResult, TransferType.Dictionary);
				// Plural tags are List-typed while their singular partners are not: PatientIds is
				// a List and PatientId a String, and ExamDatas is a List while ExamData is a
				// Dictionary.
				PatientIds = new APITag(APITagId.PatientIds, TransferType.List);
				PatientId = new APITag(APITagId.PatientId, TransferType.String);
				ExamDatas = new APITag(APITagId.ExamDatas, TransferType.List);
				ExamId = new APITag(APITagId.ExamId, TransferType.String);
				// ExamDate is the only DateTime-typed tag in APITags, so any value sent under it
				// must be a date and time rather than text.
				ExamDate = new APITag(APITagId.ExamDate, TransferType.DateTime);
				ExamData = new APITag(APITagId.ExamData, TransferType.Dictionary);
				FindExamDataImagesByRecordIdRequest = new APITag(APITagId.FindExamDataImagesByRecordIdRequest, TransferType.Dictionary);
				ExamDatasNotExistResult = new APITag(APITagId.ExamDatasNotExistResult, TransferType.Dictionary);
				FindExamDataImagesResult = new APITag(APITagId.FindExamDataImagesResult, TransferType.Dictionary);
				// TerminalRecordId here is built from APITagId. It is a different object from
				// CarotidTags.TerminalRecordId, which is built from CarotidTagId, so the two are
				// not interchangeable even though they share a name.
				TerminalRecordId = new APITag(APITagId.TerminalRecordId, TransferType.String);
				ExamDataImages = new APITag(APITagId.ExamDataImages, TransferType.List);
				ExamDataImage = new APITag(APITagId.ExamDataImage, TransferType.Dictionary);
				Application = new APITag(APITagId.Application, TransferType.String);
				FileName = new APITag(APITagId.FileName, TransferType.String);
				// VidType and ImageType are the only Integer-typed tags in APITags. Everything
				// else here is String, DateTime, List or Dictionary.
				VidType = new APITag(APITagId.VidType, TransferType.Integer);
				FindExamDataImagesByRecordIdWithImageTypeRequest = new APITag(APITagId.FindExamDataImagesByRecordIdWithImageTypeRequest, TransferType.Dictionary);
				ImageType = new APITag(APITagId.ImageType, TransferType.Integer);

				// The flag is set only after every assignment has finished. If any constructor
				// above throws, the flag stays false and the next call runs the whole block again.
				_initialized = true;
			}
		}
        /// <summary>
        /// 請求お鶑z現查.
        /// </summary>
        /// <value>請求お鶑z現.</value>
        public static MessageTag FindReportByIdRequest { get; private set; }
        /// <summary>
        /// 請求お鶑z現查巨.
        /// </summary>
        /// <value>請求お鶑z現查巨.</value>
        public static MessageTag FindReportByIdResult { get; private set; }
        /// <summary>
        /// お.
        /// </summary>
        /// <value>お.</value>
        public static MessageTag ReportId { get; private set; }

        /// <summary>
        /// 請求的API存锭A叭~.
        /// </summary>
        /// <value>請求的API存锭A叭~.</value>
        public static MessageTag FindApiStorageServerRequest { get; private set; }
        /// <summary>
        /// 搜I命API存锭A叭~巨G.
        /// </summary>
        /// <value>搜I命API存锭A叭~巨G.</value>
        public static MessageTag FindApiStorageServerResult { get; private set; }
        /// <summary>
        /// API存锭A叭~.
        /// </summary>
        /// <value>API存锭A叭~.</value>
        public static MessageTag ServerUrl { get; private set; }

        /// <summary>
        /// 請求檢查ず戳.
        /// </summary>
        /// <value>請求檢查ず戳.</value>
        public static MessageTag FindExamDatasRequest { get; private set; }
        /// <summary>
        /// 搜I腹寥肮戳灌G.
        /// </summary>
        /// <value>搜I腹寥肮戳灌G.</value>
        public static MessageTag FindExamDatasResult { get; private set; }
        /// <summary>
        /// 搜I肮戳靡计.
        /// </summary>
        /// <value>搜妞い坝tㄏ.</value>
        public static MessageTag PatientNotExistResult { get;private  set; }
        /// <summary>
        /// t悭d瞀ず彪さ Ex.0000013484 H计秸q.
        /// </summary>
        /// <value>t悭d瞀ず彪さ Ex.0000013484 H计秸q.</value>
        public static MessageTag ExamNotExistResult { get;private  set; }
        /// <summary>
        /// C^肮妞忖C腹蠡s腹羆辘っX.
        /// </summary>
        /// <value>C^肮妞忖C腹蠡s腹羆辘っX.</value>
        public static MessageTag PatientIds { get; private set; }
        /// <summary>
        /// 肮妞纂X.
        /// </summary>
        /// <value>肮妞纂X.</value>
        public static MessageTag PatientId { get; private set; }
        /// <summary>
        /// C^card.
        /// </summary>
        /// <value>C^card.</value>
        public static MessageTag ExamDatas { get;private  set; }
        /// <summary>
        /// 腹蠡s腹靡计.
        /// </summary>
        /// <value>挨悭d瞀ず戳.</value>
        public static MessageTag ExamId { get;private  set; }
        /// <summary>
        /// 腹蠡s腹礁才谱.
        /// </summary>
        /// <value>挨悭d瞀什.</value>
        public static MessageTag ExamDate { get; private set; }
        /// <summary>
        /// 挨悭d瞀ず旨à.
        /// </summary>
        public static MessageTag ExamData { get; private set; }
        /// <summary>
        /// Like every tag property in this class, this one is assigned only inside InitializeTags.
        /// The private setter keeps code outside the class from replacing it, so it stays null
        /// until that method has run.
        /// </summary>
        public static MessageTag FindExamDataImagesByRecordIdRequest { get; private set; }
        public static MessageTag ExamDatasNotExistResult { get; private set; }
        public static MessageTag FindExamDataImagesResult { get; private set; }
        /// <summary>
        /// Shares its name with CarotidTags.TerminalRecordId but is a separate tag built from
        /// APITagId, as noted where it is assigned.
        /// </summary>
        public static MessageTag TerminalRecordId { get; private set; }
        public static MessageTag ExamDataImages{ get; private set; }
        public static MessageTag ExamDataImage { get; private set; }
        /// <summary>
        /// Application and FileName are both String-typed field tags. They are built in the same
        /// pass as the image request and result tags.
        /// </summary>
        public static MessageTag Application { get; private set; }
        /// <summary>
        /// lY喊W
        /// </summary>
        public static MessageTag FileName { get; private set; }
        /// <summary>
        /// v方往叭
        /// </summary>
        public static MessageTag VidType { get; private set; }
        /// <summary>
        /// A separate tag from FindExamDataImagesByRecordIdRequest, built from its own APITagId
        /// member, so the two requests stay distinct even though both are Dictionary-typed.
        /// </summary>
        public static MessageTag FindExamDataImagesByRecordIdWithImageTypeRequest { get; private set; }
        /// <summary>
        /// 示方往前r前靓莓Μ
        /// </summary>
        public static MessageTag ImageType { get; private set; }
    }

    /// <summary>
    /// Tag type for terminal, account and organization messages. The base constructor receives the
    /// id cast to int and the id's enum member name. So AssignTerminalTagId.TerminalId with
    /// TransferType.String becomes base((int)id, "TerminalId", TransferType.String). Renaming or
    /// renumbering an enum member therefore changes the name or number this tag carries.
    /// </summary>
    class AssignTerminalTag : MessageTag
    {
        /// <summary>
        /// The id parameter is typed AssignTerminalTagId, so the only way to build this tag from a
        /// number is to cast it to that enum first.
        /// </summary>
        public AssignTerminalTag(AssignTerminalTagId id, TransferType type)
            : base((int)id, id.ToString(), type) { }
    }

	/// <summary>
	/// Registry for terminal-assignment tags. Unlike APITags, its properties are typed
	/// AssignTerminalTag rather than MessageTag, and its InitializeTags method is declared public.
	/// </summary>
	class AssignTerminalTags
	{
		/// <summary>
		/// This flag is separate from the ones in APITags and CarotidTags. Initializing one
		/// registry leaves the others null, so each needs its own InitializeTags call.
		/// </summary>
		static bool _initialized = false;
		/// <summary>
		/// initialize the static tags.
		/// </summary>
		public static void InitializeTags()
		{
			// As in APITags, repeat calls skip construction, so the property values never change
			// after the first complete run.
			if (!_initialized)
            {
				// The opening group creates the request, result and message tags, all as
				// Dictionary. This matches how request and result tags are typed in the other
				// registries.
				FindTerminalByNameRequest = new AssignTerminalTag
                    (AssignTerminalTagId.FindTerminalByNameRequest, TransferType.Dictionary);
				FindTerminalByNameResult = new AssignTerminalTag
                    (AssignTerminalTagId.FindTerminalByNameResult, TransferType.Dictionary);
				AddTerminalWithNewOrganizationRequest = new AssignTerminalTag
                    (AssignTerminalTagId.AddTerminalWithNewOrganizationRequest, TransferType.Dictionary);
				AddNewTerminalRequest = new AssignTerminalTag(AssignTerminalTagId.AddNewTerminalRequest, TransferType.Dictionary);
				// AddNewTermianlResult is assigned from the enum member of the same spelling. The
				// property, the enum member and the text name passed to the base all share that
				// spelling, because the name comes from id.ToString().
				AddNewTermianlResult = new AssignTerminalTag(AssignTerminalTagId.AddNewTermianlResult, TransferType.Dictionary);
				AddTerminalResult = new AssignTerminalTag
                    (AssignTerminalTagId.AddTerminalResult, TransferType.Dictionary);
				AssignUserTerminalByNameRequest = new AssignTerminalTag
                    (AssignTerminalTagId.AssignUserTerminalByNameRequest, TransferType.Dictionary);
				DeleteUserTerminalRequest = new AssignTerminalTag
                    (AssignTerminalTagId.DeleteUserTerminalRequest, TransferType.Dictionary);
				FindOrganizationInfosRequest = new AssignTerminalTag(AssignTerminalTagId.FindOrganizationInfosRequest, TransferType.Dictionary);
				FindOrganizationInfosResult = new AssignTerminalTag(AssignTerminalTagId.FindOrganizationInfosResult, TransferType.Dictionary);
				GetStorageURLRequest = new AssignTerminalTag(AssignTerminalTagId.GetStorageURLRequest, TransferType.Dictionary);
				GetStorageURLResult = new AssignTerminalTag(AssignTerminalTagId.GetStorageURLResult, TransferType.Dictionary);
				ChangeTerminalCoverRequest = new AssignTerminalTag(AssignTerminalTagId.ChangeTerminalCoverRequest, TransferType.Dictionary);
				// TerminalMessage is Dictionary-typed like the requests and results above, not a
				// scalar field.
				TerminalMessage = new AssignTerminalTag(AssignTerminalTagId.TerminalMessage, TransferType.Dictionary);

				// From here the tags are mostly fields. Identifiers, names, passwords and
				// descriptions are String; CreateTime is DateTime; and yes-or-no values such as
				// SupportLive and AssignedToUser are Bool.
				TerminalId = new AssignTerminalTag(AssignTerminalTagId.TerminalId, TransferType.String);
				AccountId = new AssignTerminalTag(AssignTerminalTagId.AccountId, TransferType.String);
				AdminId = new AssignTerminalTag(AssignTerminalTagId.AdminId, TransferType.String);
				Description = new AssignTerminalTag(AssignTerminalTagId.Description, TransferType.String);
				TerminalName = new AssignTerminalTag(AssignTerminalTagId.TerminalName, TransferType.String);
				// TerminalPassword is an ordinary String field tag; the registry gives it no
				// handling that differs from the names and descriptions around it.
				TerminalPassword = new AssignTerminalTag(AssignTerminalTagId.TerminalPassword, TransferType.String);
				SerialNumber = new AssignTerminalTag(AssignTerminalTagId.SerialNumber, TransferType.String);
				TerminalModel = new AssignTerminalTag(AssignTerminalTagId.TerminalModel, TransferType.String);
				OrganizationId = new AssignTerminalTag(AssignTerminalTagId.OrganizationId, TransferType.String);
				CreateTime = new AssignTerminalTag(AssignTerminalTagId.CreateTime, TransferType.DateTime);
				SupportLive = new AssignTerminalTag(AssignTerminalTagId.SupportLive, TransferType.Bool);
				AssignedToUser = new AssignTerminalTag(AssignTerminalTagId.AssignedToUser, TransferType.Bool);
				OrganizationName = new AssignTerminalTag(AssignTerminalTagId.OrganizationName, TransferType.String);
				ProvinceName = new AssignTerminalTag(AssignTerminalTagId.ProvinceName, TransferType.String);
				CityName = new AssignTerminalTag(AssignTerminalTagId.CityName, TransferType.String);
				// FileToken is String-typed, the same transfer type used for SurfaceFileToken and
				// ModelFileToken in CarotidTags.
				FileToken = new AssignTerminalTag(AssignTerminalTagId.FileToken, TransferType.String);
				ErrorMessage = new AssignTerminalTag(AssignTerminalTagId.ErrorMessage, TransferType.String);
				// OrganizationNames is a List, while the singular OrganizationName is a String.
				// This follows the plural-to-List pattern found in every registry here.
				OrganizationNames = new AssignTerminalTag(AssignTerminalTagId.OrganizationNames, TransferType.List);
				StorageURL = new AssignTerminalTag(AssignTerminalTagId.StorageURL, TransferType.String);
				OrganizationDescription = new AssignTerminalTag(AssignTerminalTagId.OrganizationDescription, TransferType.String);
				// PasswordError is Dictionary-typed even though it sits among field tags, so it is
				// built as a whole result message rather than as a flag.
				PasswordError = new AssignTerminalTag(AssignTerminalTagId.PasswordError, TransferType.Dictionary);
				CreatorUserId = new AssignTerminalTag(AssignTerminalTagId.CreatorUserId, TransferType.String);
				// AssignUserTerminalsNotification and TerminalChangeNotification, created a few
				// lines below, are both Dictionary-typed like the requests and results.
				AssignUserTerminalsNotification = new AssignTerminalTag(AssignTerminalTagId.AssignUserTerminalsNotification, TransferType.Dictionary);
				// Terminals and OrganizationInfos are List-typed collections. Their items are not
				// given their own tags in this block.
				Terminals = new AssignTerminalTag(AssignTerminalTagId.Terminals, TransferType.List);
				OrganizationInfos = new AssignTerminalTag(AssignTerminalTagId.OrganizationInfos, TransferType.List);
				AddTerminalWithOrganizationIdRequest = new AssignTerminalTag(AssignTerminalTagId.AddTerminalWithOrganizationIdRequest, TransferType.Dictionary);
				// IsLive, IsAdd, CanEditInfo and IsRecommendedPoster are Bool-typed, like
				// SupportLive and AssignedToUser above.
				IsLive = new AssignTerminalTag(AssignTerminalTagId.IsLive, TransferType.Bool);
				TerminalChangeNotification = new AssignTerminalTag(AssignTerminalTagId.TerminalChangeNotification, TransferType.Dictionary);
				IsAdd = new AssignTerminalTag(AssignTerminalTagId.IsAdd, TransferType.Bool);
				// DuplicatedOrganizationNameResult is Dictionary-typed like the other results, not
				// a Bool flag.
				DuplicatedOrganizationNameResult = new AssignTerminalTag(AssignTerminalTagId.DuplicatedOrganizationNameResult, TransferType.Dictionary);
				CountryName = new AssignTerminalTag(AssignTerminalTagId.CountryName, TransferType.String);
				IsRecommendedPoster = new AssignTerminalTag(AssignTerminalTagId.IsRecommendedPoster, TransferType.Bool);
				AddTerminalAccountRequest = new AssignTerminalTag(AssignTerminalTagId.AddTerminalAccountRequest, TransferType.Dictionary);
				FindOrganizationByKeyWordRequest = new AssignTerminalTag(AssignTerminalTagId.FindOrganizationByKeyWordRequest, TransferType.Dictionary);
				KeyWord = new AssignTerminalTag(AssignTerminalTagId.KeyWord, TransferType.String);
				// The unique-id assignment request pairs with the String-typed TerminalUniqueId
				// created next. It is a separate tag from AssignUserTerminalByNameRequest in the
				// opening group.
				AssignUserTerminalByUniqueIdRequest = new AssignTerminalTag(AssignTerminalTagId.AssignUserTerminalByUniqueIdRequest, TransferType.Dictionary);
				TerminalUniqueId = new AssignTerminalTag(AssignTerminalTagId.TerminalUniqueId, TransferType.String);

				// AssignResult is the one Integer-typed tag in this registry. It is created right
				// beside the result tag it shares a prefix with.
				AssignUserTerminalByUniqueIdResult = new AssignTerminalTag(AssignTerminalTagId.AssignUserTerminalByUniqueIdResult, TransferType.Dictionary);
				AssignResult = new AssignTerminalTag(AssignTerminalTagId.AssignResult, TransferType.Integer);
				ChangeTerminalInfoRequest = new AssignTerminalTag(AssignTerminalTagId.ChangeTerminalInfoRequest, TransferType.Dictionary);
				// The tags ending in 2 come from their own enum members. Each one is a distinct
				// tag object from its unnumbered counterpart, with its own number and name.
				AssignUserTerminalByUniqueIdRequest2 = new AssignTerminalTag(AssignTerminalTagId.AssignUserTerminalByUniqueIdRequest2, TransferType.Dictionary);
				AssignUserTerminalByUniqueIdResult2 = new AssignTerminalTag(AssignTerminalTagId.AssignUserTerminalByUniqueIdResult2, TransferType.Dictionary);
				CanEditInfo = new AssignTerminalTag(AssignTerminalTagId.CanEditInfo, TransferType.Bool);

				// The flag is set last, as in APITags, so a constructor failure anywhere above
				// leaves the registry free to be rebuilt on the next call.
				_initialized = true;
			}
		}

        /// <summary>
        /// 叫Υ诖方wzず鸽.
        /// </summary>
        public static AssignTerminalTag FindTerminalByNameRequest { get; private set; }
        /// <summary>
        /// ㄌAz安违叫Υ喊W腹藩G.
        /// </summary>
        public static AssignTerminalTag FindTerminalByNameResult { get; private set; }
        /// <summary>
        /// 叫Υ诖方w[vJ fHsぃ谏wΤ趣邯肃捶s口お.
        /// </summary>
        public static AssignTerminalTag AddTerminalWithNewOrganizationRequest { get; private set; }
        /// <summary>
        /// [e方Φ挎G.
        /// </summary>
        public static AssignTerminalTag AddTerminalResult { get; private set; }
        /// <summary>
        /// t悭d瞀ず弄杓.
        /// </summary>
        public static AssignTerminalTag AssignUserTerminalByNameRequest { get; private set; }
        /// <summary>
        /// テΤ趣邯[eBΤ趣邯斗wCㄓ@Bz.
        /// </summary>
        public static AssignTerminalTag DeleteUserTerminalRequest { get; private set; }
        /// <summary>
        /// だΤ兜ずы姘TΤ喊巨.
        /// </summary>
        public static AssignTerminalTag TerminalMessage { get; private set; }
        /// <summary>
        /// 叫Υ糊胜挎,ず鸽腹幛硂脓瑜慝O.
        /// </summary>
        public static AssignTerminalTag FindOrganizationInfosRequest { get; private set; }
        /// <summary>
        /// ㄌ安违V腹蠛瑜慎奔,]ΘC쬷态B蠛,T|`HH计C.
        /// </summary>
        public static AssignTerminalTag FindOrganizationInfosResult { get; private set; }
        /// <summary>
        /// 叫Υ婓っ弄杓.
        /// </summary>
        public static AssignTerminalTag GetStorageURLRequest { get; private set; }
        /// <summary>
        /// ㄌであ秸款硂.
        /// </summary>
        public static AssignTerminalTag GetStorageURLResult { get; private set; }
        /// <summary>
        /// 叫ΥsWずWиm.
        /// </summary>
        public static AssignTerminalTag AddNewTerminalRequest { get; private set; }
        /// <summary>
        /// ㄌsW枪.
        /// </summary>
        public static AssignTerminalTag AddNewTermianlResult { get; private set; }
        /// <summary>
        /// 斐s没Ω@或腾.
        /// </summary>
        public static AssignTerminalTag ChangeTerminalCoverRequest { get; private set; }
        /// <summary>
        /// ず.
        /// </summary>
        public static AssignTerminalTag TerminalId { get; private set; }
        /// <summary>
        /// 恁.
        /// </summary>
        public static AssignTerminalTag AccountId { get; private set; }
        /// <summary>
        /// 恁牯.
        /// </summary>
        public static AssignTerminalTag AdminId { get; private set; }
        /// <summary>
        /// 兜ず.
        /// </summary>
        public static AssignTerminalTag Description { get; private set; }
        /// <summary>
        /// ず毖.
        /// </summary>
        public static AssignTerminalTag TerminalName { get; private set; }
        /// <summary>
        /// ず盎X.
        /// </summary>
        public static AssignTerminalTag TerminalPassword { get; private set; }
        /// <summary>
        /// ず盔s腹.
        /// </summary>
        public static AssignTerminalTag SerialNumber { get; private set; }
        /// <summary>
        /// ず家O.
        /// </summary>
        public static AssignTerminalTag TerminalModel { get; private set; }
        /// <summary>
        /// 瑜憧,X.
        /// </summary>
        public static AssignTerminalTag OrganizationId { get; private set; }
        /// <summary>
        /// sW丁.
        /// </summary>
        public static AssignTerminalTag CreateTime { get; private set; }
        /// <summary>
        /// PIterminal.
        /// </summary>
        public static AssignTerminalTag SupportLive { get; private set; }
        /// <summary>
        /// ぃ_user,ず.
        /// </summary>
        public static AssignTerminalTag AssignedToUser { get; private set; }
        /// <summary>
        /// ず鸽所.
        /// </summary>
        public static AssignTerminalTag OrganizationName { get; private set; }
        /// <summary>
        /// だ.
        /// </summary>
        public static AssignTerminalTag ProvinceName { get; private set; }
        /// <summary>
        /// ﹃.
        /// </summary>
        public static AssignTerminalTag CityName { get; private set; }
        /// <summary>
        /// ず.
        /// </summary>
        public static AssignTerminalTag FileToken { get; private set; }
        /// <summary>
        /// ず毖.
        /// </summary>
        public static AssignTerminalTag ErrorMessage { get; private set; }
        /// <summary>
        /// 瑜慝W*.
        /// </summary>
        public static AssignTerminalTag OrganizationNames { get; private set; }
        /// <summary>
        /// sxs.
        /// </summary>
        public static AssignTerminalTag StorageURL { get; private set; }
        /// <summary>
        /// 瑜兜ず.
        /// </summary>
        public static AssignTerminalTag OrganizationDescription { get; private set; }
        /// <summary>
        /// ず盎X岿~.
        /// </summary>
        public static AssignTerminalTag PasswordError { get; private set; }
        /// <summary>
        /// Φu.
        /// </summary>
        public static AssignTerminalTag CreatorUserId { get; private set; }
        /// <summary>
        /// だず.
        /// </summary>
        public static AssignTerminalTag AssignUserTerminalsNotification { get; private set; }
        /// <summary>
        /// ず*.
        /// </summary>
        public static AssignTerminalTag Terminals { get; private set; }
        /// <summary>
        /// 瑜慝?.
        /// </summary>
        public static AssignTerminalTag OrganizationInfos { get; private set; }
        /// <summary>
        /// [gfH.
        /// </summary>
        public static AssignTerminalTag AddTerminalWithOrganizationIdRequest { get; private set; }
        /// <summary>
        /// ずИ_.
        /// </summary>
        public static AssignTerminalTag IsLive { get; private set; }
        /// <summary>
        /// だずi︽.
        /// </summary>
        public static AssignTerminalTag TerminalChangeNotification { get; private set; }
        /// <summary>
        /// ぃO[J.
        /// </summary>
        public static AssignTerminalTag IsAdd { get; private set; }
        /// <summary>
        /// ず鸽嚎@腹.
        /// </summary>
        public static AssignTerminalTag DuplicatedOrganizationNameResult { get; private set; }
        /// <summary>
        /// Wиmw肃彻場﹃.
        /// </summary>
        public static AssignTerminalTag HasExccedRegisterTerminalNumber { get; private set; }
        /// <summary>
        /// 瑜モwa.
        /// </summary>
        public static AssignTerminalTag CountryName { get; private set; }
        /// <summary>
        /// nΩ@hey.
        /// </summary>
        public static AssignTerminalTag IsRecommendedPoster { get; private set; }

        /// <summary>
        /// 叫Υ诖方圭攻A魁.
        /// </summary>
        public static AssignTerminalTag AddTerminalAccountRequest { get; private set; }
        /// <summary>
        /// 叫Υ诖椹磅叭~D锨才运钎虫腹蠛瑜憧匹.
        /// </summary>
        public static AssignTerminalTag FindOrganizationByKeyWordRequest { get; private set; }
        /// <summary>
        /// ヮ耆r.
        /// </summary>
        public static AssignTerminalTag KeyWord { get; private set; }
        /// <summary>
        /// 叫Υ诖榇wzず鸽腹藩,だ.
        /// </summary>
        public static AssignTerminalTag AssignUserTerminalByUniqueIdRequest { get; private set; }
        /// <summary>
        /// UsずзTk.
        /// </summary>
        public static AssignTerminalTag TerminalUniqueId { get; private set; }
        /// <summary>
        /// Assigned in the last group of InitializeTags. Like every property here, it reads null
        /// until that method has completed.
        /// </summary>
        public static AssignTerminalTag AssignUserTerminalByUniqueIdResult { get; private set; }
        /// <summary>
        /// Holds the Integer-typed AssignResult tag described where it is assigned.
        /// </summary>
        public static AssignTerminalTag AssignResult { get; private set; }
        public static AssignTerminalTag ChangeTerminalInfoRequest { get; private set; }
        /// <summary>
        /// Distinct from AssignUserTerminalByUniqueIdRequest because it is built from a different
        /// AssignTerminalTagId member.
        /// </summary>
        public static AssignTerminalTag AssignUserTerminalByUniqueIdRequest2 { get; private set; }
        public static AssignTerminalTag AssignUserTerminalByUniqueIdResult2 { get; private set; }
        /// <summary>
        /// CanEditInfo is the last Bool tag created before the flag is set.
        /// </summary>
        public static AssignTerminalTag CanEditInfo { get; private set; }
    }

    /// <summary>
    /// Tag type for carotid 3D model messages. It uses the same construction as AssignTerminalTag:
    /// CarotidTagId.ModelFileToken with TransferType.String becomes base((int)id, "ModelFileToken",
    /// TransferType.String).
    /// </summary>
    class CarotidTag : MessageTag
    {
        public CarotidTag(CarotidTagId id, TransferType type)
            : base((int)id, id.ToString(), type) { }
    }

    /// <summary>
    /// Registry for carotid 3D model tags. Its properties are declared as MessageTag even though
    /// InitializeTags fills them with CarotidTag instances.
    /// </summary>
    class CarotidTags
    {
        /// <summary>
        /// An independent flag for this registry. APITags and AssignTerminalTags initialization
        /// does not create these tags.
        /// </summary>
        static bool _initialized = false;
        /// <summary>
        /// initialize the static tags.
        /// </summary>
        internal static void InitializeTags()
        {
            // Repeat calls skip construction, so the CarotidTag instances from the first run
            // remain in place.
            if (!_initialized)
            {
                // The model request is Dictionary-typed, and TerminalRecordId is String-typed,
                // matching the type of the same-named APITags tag.
                GetCarotid3DModelRequest = new CarotidTag(CarotidTagId.GetCarotid3DModelRequest, TransferType.Dictionary);
                TerminalRecordId = new CarotidTag(CarotidTagId.TerminalRecordId, TransferType.String);

                // The success reply is Dictionary-typed like the request, so both are built as
                // whole messages.
                GetCarotid3DModelSuccess = new CarotidTag
                (CarotidTagId.GetCarotid3DModelSuccess, TransferType.Dictionary);
                // Both file tokens are String fields, matching FileToken in AssignTerminalTags.
                SurfaceFileToken = new CarotidTag(CarotidTagId.SurfaceFileToken, TransferType.String);
                ModelFileToken = new CarotidTag(CarotidTagId.ModelFileToken, TransferType.String);
                // The storage URL request and its result are Dictionary-typed; the URL itself is
                // the String-typed StorageServerUrl created after them.
                GetCarotidStorageUrl = new CarotidTag(CarotidTagId.GetCarotidStorageUrl, TransferType.Dictionary);
                GetCarotidStorageUrlResult = new CarotidTag
                (CarotidTagId.GetCarotidStorageUrlResult, TransferType.Dictionary);
                StorageServerUrl = new CarotidTag(CarotidTagId.StorageServerUrl, TransferType.String);
                // Carotid3DModelMessage is Dictionary-typed, so each model entry is itself built
                // as a message.
                Carotid3DModelMessage = new CarotidTag(CarotidTagId.Carotid3DModelMessage, TransferType.Dictionary);

                // TerminalDataId is a separate String tag from TerminalRecordId, built from its
                // own CarotidTagId member.
                TerminalDataId = new CarotidTag(CarotidTagId.TerminalDataId, TransferType.String);
                // Carotid3DModels is List-typed, following the plural-to-List pattern used in the
                // other registries.
                Carotid3DModels = new CarotidTag(CarotidTagId.Carotid3DModels, TransferType.List);

                // Set after every carotid tag exists, so a failed run can be retried by calling
                // InitializeTags again.
                _initialized = true;
            }
        }

        /// <summary>
        /// 请求Carotid3D.
        /// </summary>
        public static MessageTag GetCarotid3DModelRequest { get; private set; }

        /// <summary>
        /// 相关TerminalData的ID.
        /// </summary>
        /// <value>相关TerminalData的ID.</value>
        public static MessageTag TerminalRecordId { get; private set; }

        /// <summary>
        /// 请求Carotid3D回复.
        /// </summary>
        public static MessageTag GetCarotid3DModelSuccess { get; private set; }
        /// <summary>
        /// 表面文件Token.
        /// </summary>
        public static MessageTag SurfaceFileToken { get; private set; }
        /// <summary>
        /// 模型文件Token.
        /// </summary>
        public static MessageTag ModelFileToken { get; private set; }

        /// <summary>
        /// 请求StorageUrl.
        /// </summary>
        public static MessageTag GetCarotidStorageUrl { get; private set; }
        /// <summary>
        /// 请求StorageUrl的回复.
        /// </summary>
        public static MessageTag GetCarotidStorageUrlResult { get; private set; }
        /// <summary>
        /// 存档服务器Url.
        /// </summary>
        public static MessageTag StorageServerUrl { get; private set; }

        /// <summary>
        /// Carotid3D搜索返回信息.
        /// </summary>
        /// <value>Carotid3D搜索返回信息.</value>
        public static MessageTag Carotid3DModelMessage { get; private set; }
        /// <summary>
        /// TerminalData记录ID.
        /// </summary>
        /// <value>TerminalData记录ID.</value>
        public static MessageTag TerminalDataId { get; private set; }
        /// <summary>
        /// Carotid3D模型.
        /// </summary>
        /// <value>Carotid3D模型.</value>
        public static MessageTag Carotid3DModels { get; private set; }
    }

    /// <summary>
    /// Tag type for chat messages, built the same way as the other tag classes. The base receives
    /// the ChatTagId value cast to int, the member's name from id.ToString(), and the transfer
    /// type.
    /// </summary>
    class ChatTag : MessageTag
    {
        /// <summary>
        /// The base call turns ChatTagId members into plain numbers and names, so two enum types
        /// that share a numeric value still pass different names to MessageTag.
        /// </summary>
        public ChatTag(ChatTagId id, TransferType type)
            : base((int)id, id.ToString(), type) { }
    }
}
