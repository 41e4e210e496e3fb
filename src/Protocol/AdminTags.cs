/*
 * Builds the administration protocol's table of static MessageTag objects, one per message or
 * field, each pairing an AdminTagId with the TransferType its value is declared as. InitializeTags
 * must run before any tag is read; it fills the properties in declaration order and sets a flag
 * last, so later calls return at once and keep the first objects. This table is filled
 * independently of AddressBookTags, so each needs its own InitializeTags call. Requests, results,
 * Success replies and records are Dictionary tags, collection names such as Countries or UserIds
 * are List tags, and single values are String, Integer, Bool, DateTime, Float or Binary.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// The message tags of the administration (admins, organizations, terminals, users, classes,
    /// courses). Every property stays null until InitializeTags has run.
    /// </summary>
    internal class AdminTags
    {
        /// <summary>
        /// False until the last line of InitializeTags; nothing else writes it.
        /// </summary>
        private static bool _initialized;

        /// <summary>
        /// Private setters leave InitializeTags as the only writer; every reader gets the same
        /// shared static instance.
        /// </summary>
        public static MessageTag FindAllAdminsResult { get; private set; }
        /// <summary>
        /// AdminInfoes is a List; its singular, AdminInfo, is declared further down as a
        /// Dictionary.
        /// </summary>
        public static MessageTag AdminInfoes { get; private set; }
        /// <summary>
        /// FindAllCountries has no Request suffix but is a Dictionary like the request tags.
        /// </summary>
        public static MessageTag FindAllCountries { get; private set; }
        public static MessageTag FindAllCountriesResult { get; private set; }
        public static MessageTag Countries { get; private set; }
        public static MessageTag FindAllOrganizationsRequest { get; private set; }
        /// <summary>
        /// ID, spelled in capitals, is a String tag separate from AdminId, UserId and the other id
        /// tags.
        /// </summary>
        public static MessageTag ID { get; private set; }
        public static MessageTag FindAllOrganizationsResult { get; private set; }
        public static MessageTag Organizations { get; private set; }
        /// <summary>
        /// FindProvinces is a Dictionary and Provinces a List.
        /// </summary>
        public static MessageTag FindProvinces { get; private set; }
        public static MessageTag Provinces { get; private set; }
        public static MessageTag FindAllTerminalsRequest { get; private set; }
        /// <summary>
        /// AdminId is a String and AdminIds, declared later, a List; every singular id in this
        /// class is a String.
        /// </summary>
        public static MessageTag AdminId { get; private set; }
        /// <summary>
        /// FindAllTerminalsResult and Terminals follow AdminId; Terminals is a List.
        /// </summary>
        public static MessageTag FindAllTerminalsResult { get; private set; }
        public static MessageTag Terminals { get; private set; }
        public static MessageTag FindAllUserGroupsRequest { get; private set; }
        public static MessageTag FindAllUserGroupsResult { get; private set; }
        /// <summary>
        /// UserGroupInfoes is a List and UserGroupInfo, near the end, a Dictionary.
        /// </summary>
        public static MessageTag UserGroupInfoes { get; private set; }
        public static MessageTag FindAllUsersRequest { get; private set; }
        public static MessageTag FindAllUsersResult { get; private set; }
        public static MessageTag UserInfoes { get; private set; }
        /// <summary>
        /// FindAllVisitorInfoRequest is a Dictionary; RemoveVisitorRequest later is the other
        /// visitor tag.
        /// </summary>
        public static MessageTag FindAllVisitorInfoRequest { get; private set; }
        public static MessageTag FindApplications { get; private set; }
        public static MessageTag Applications { get; private set; }
        public static MessageTag FindAssignRoleUsersRequest { get; private set; }
        /// <summary>
        /// RoleType is an Integer built from AdminTagId, a different object from
        /// AddressBookTags.RoleType; GroupId and NickName are also declared in both classes.
        /// </summary>
        public static MessageTag RoleType { get; private set; }
        public static MessageTag FindAssignRoleUsersResult { get; private set; }
        /// <summary>
        /// FindAvailableCoursesRequest is a Dictionary declared between the role and city tags,
        /// apart from the course tags below.
        /// </summary>
        public static MessageTag FindAvailableCoursesRequest { get; private set; }
        /// <summary>
        /// FindCitiesByCountry and FindCitiesByProvince are separate Dictionary tags; CountryId and
        /// Cities are declared between them.
        /// </summary>
        public static MessageTag FindCitiesByCountry { get; private set; }
        public static MessageTag CountryId { get; private set; }
        public static MessageTag FindCitiesByCountryResult { get; private set; }
        public static MessageTag Cities { get; private set; }
        public static MessageTag FindCitiesByProvince { get; private set; }
        public static MessageTag FindFeatureInfoes { get; private set; }
        public static MessageTag FindGroupsByUserRequest { get; private set; }
        public static MessageTag UserId { get; private set; }
        /// <summary>
        /// FindDiagnosisPackageOwnersRequest and FindUserOwnersRequest are both Dictionary, with
        /// DiagnosisPackageId as a String between them.
        /// </summary>
        public static MessageTag FindDiagnosisPackageOwnersRequest { get; private set; }
        public static MessageTag DiagnosisPackageId { get; private set; }
        public static MessageTag FindUserOwnersRequest { get; private set; }
        /// <summary>
        /// ModifyUserGroupRequest is followed by ApplyDescription and Name, both String.
        /// </summary>
        public static MessageTag ModifyUserGroupRequest { get; private set; }
        public static MessageTag ApplyDescription { get; private set; }
        public static MessageTag Name { get; private set; }
        /// <summary>
        /// ModifyUserGroupUsersRequest is a Dictionary; UserGroupId is a String and UserGroupIds a
        /// List.
        /// </summary>
        public static MessageTag ModifyUserGroupUsersRequest { get; private set; }
        public static MessageTag UserGroupId { get; private set; }
        public static MessageTag UserGroupIds { get; private set; }
        /// <summary>
        /// ModifyUser has no Request suffix; the name, phone and email tags after it are String,
        /// and UserPermission is Integer.
        /// </summary>
        public static MessageTag ModifyUser { get; private set; }
        public static MessageTag LastName { get; private set; }
        public static MessageTag FirstName { get; private set; }
        public static MessageTag Phone { get; private set; }
        public static MessageTag Email { get; private set; }
        public static MessageTag UserPermission { get; private set; }
        /// <summary>
        /// NewAdmin is a Dictionary and Password a String tag.
        /// </summary>
        public static MessageTag NewAdmin { get; private set; }
        public static MessageTag Password { get; private set; }
        public static MessageTag FeatureIds { get; private set; }
        /// <summary>
        /// NewFeatureRequest is declared after FeatureIds; IsDefault and AssignToAllUsers beside it
        /// are Bool.
        /// </summary>
        public static MessageTag NewFeatureRequest { get; private set; }
        public static MessageTag IsDefault { get; private set; }
        public static MessageTag AssignToAllUsers { get; private set; }
        /// <summary>
        /// NewOrganization and NewOrganizationResult are Dictionary; ProvinceId and CityId are
        /// String, MaxWorkOrderNumber Integer.
        /// </summary>
        public static MessageTag NewOrganization { get; private set; }
        public static MessageTag ProvinceId { get; private set; }
        public static MessageTag CityId { get; private set; }
        public static MessageTag MaxWorkOrderNumber { get; private set; }
        public static MessageTag NewOrganizationResult { get; private set; }
        /// <summary>
        /// NewTerminalRequest starts a run of terminal tags: description, serial number, model and
        /// organization id are String; SupportLive and AssignedToUser are Bool.
        /// </summary>
        public static MessageTag NewTerminalRequest { get; private set; }
        public static MessageTag TerminalDescription { get; private set; }
        public static MessageTag SerialNumber { get; private set; }
        public static MessageTag Model { get; private set; }
        public static MessageTag OrganizationId { get; private set; }
        public static MessageTag SupportLive { get; private set; }
        public static MessageTag AssignedToUser { get; private set; }
        public static MessageTag NewTerminalResult { get; private set; }
        public static MessageTag TerminalId { get; private set; }
        /// <summary>
        /// NewUserGroupRequest and NewUser are Dictionary; UserType is Integer.
        /// </summary>
        public static MessageTag NewUserGroupRequest { get; private set; }
        public static MessageTag NewUser { get; private set; }
        public static MessageTag UserType { get; private set; }
        public static MessageTag ApplicationId { get; private set; }
        /// <summary>
        /// ApplicationIds is a List and ApplicationId a String; Applications, near the top, is also
        /// a List.
        /// </summary>
        public static MessageTag ApplicationIds { get; private set; }
        public static MessageTag Organization { get; private set; }
        public static MessageTag AccountName { get; private set; }
        /// <summary>
        /// CreateTime is one of three DateTime tags in this class, with StarTime and Deadline.
        /// </summary>
        public static MessageTag CreateTime { get; private set; }
        public static MessageTag DiagnosisPackageIds { get; private set; }
        /// <summary>
        /// CountryMessage, ProvinceMessage and CityMessage are Dictionary record tags, while
        /// Countries, Provinces and Cities are the List tags.
        /// </summary>
        public static MessageTag CountryMessage { get; private set; }
        public static MessageTag ProvinceMessage { get; private set; }
        public static MessageTag CityMessage { get; private set; }
        public static MessageTag OwnerInfo { get; private set; }
        public static MessageTag AdminInfo { get; private set; }
        /// <summary>
        /// AdminShare and AdminShareMapping are Dictionary; the share and receive admin ids and
        /// names after them are String.
        /// </summary>
        public static MessageTag AdminShare { get; private set; }
        public static MessageTag AdminShareMapping { get; private set; }
        public static MessageTag ShareAdminId { get; private set; }
        public static MessageTag ShareAdminName { get; private set; }
        public static MessageTag ReceiveAdminId { get; private set; }
        public static MessageTag ReceiveAdminName { get; private set; }
        public static MessageTag RemedicalUser { get; private set; }
        /// <summary>
        /// Most Remove tags are declared right before a List id tag: RemoveAdmin before AdminIds,
        /// RemoveOrganization before OrganizationIds, RemoveTerminalRequest before TerminalIds,
        /// RemoveUser before UserIds.
        /// </summary>
        public static MessageTag RemoveAdmin { get; private set; }
        public static MessageTag AdminIds { get; private set; }
        public static MessageTag RemoveFeatureRequest { get; private set; }
        public static MessageTag RemoveOrganization { get; private set; }
        public static MessageTag OrganizationIds { get; private set; }
        public static MessageTag RemoveTerminalRequest { get; private set; }
        public static MessageTag TerminalIds { get; private set; }
        public static MessageTag RemoveUserGroupRequest { get; private set; }
        public static MessageTag RemoveUser { get; private set; }
        /// <summary>
        /// UserIds is a List, declared after RemoveUser.
        /// </summary>
        public static MessageTag UserIds { get; private set; }
        public static MessageTag RemoveVisitorRequest { get; private set; }
        /// <summary>
        /// DeleteFromDb is a Bool and Number an Integer, both declared after RemoveVisitorRequest.
        /// </summary>
        public static MessageTag DeleteFromDb { get; private set; }
        public static MessageTag Number { get; private set; }
        /// <summary>
        /// The class tags start here: the AdminAssign requests are Dictionary, ClassId and CourseId
        /// String, AssistantIds a List.
        /// </summary>
        public static MessageTag AdminAssignAssistantsRequest { get; private set; }
        public static MessageTag ClassId { get; private set; }
        public static MessageTag CourseId { get; private set; }
        public static MessageTag AssistantIds { get; private set; }
        public static MessageTag AdminAssignStudentsRequest { get; private set; }
        /// <summary>
        /// GroupId is a String tag built from AdminTagId.GroupId, not the AddressBookTags tag of
        /// the same name.
        /// </summary>
        public static MessageTag GroupId { get; private set; }
        public static MessageTag StudentIds { get; private set; }
        /// <summary>
        /// AdminClassMessage is a Dictionary; Description and TeacherName are String, State and
        /// StudentsCount Integer.
        /// </summary>
        public static MessageTag AdminClassMessage { get; private set; }
        public static MessageTag Description { get; private set; }
        public static MessageTag State { get; private set; }
        public static MessageTag StudentsCount { get; private set; }
        public static MessageTag TeacherName { get; private set; }
        /// <summary>
        /// AdminCreateClassRequest, AdminCreateClassSuccess and AdminDeleteClassesRequest are
        /// Dictionary; TeacherId is String and ClassIds a List.
        /// </summary>
        public static MessageTag AdminCreateClassRequest { get; private set; }
        public static MessageTag TeacherId { get; private set; }
        /// <summary>
        /// Tags ending in Success, like those ending in Result, are Dictionary.
        /// </summary>
        public static MessageTag AdminCreateClassSuccess { get; private set; }
        public static MessageTag AdminDeleteClassesRequest { get; private set; }
        public static MessageTag ClassIds { get; private set; }
        /// <summary>
        /// AdminDistributionStudentsRequest is followed by AssistantId, the singular String of
        /// AssistantIds.
        /// </summary>
        public static MessageTag AdminDistributionStudentsRequest { get; private set; }
        public static MessageTag AssistantId { get; private set; }
        public static MessageTag AdminFindAssistantsRequest { get; private set; }
        public static MessageTag AdminFindAssistantsSuccess { get; private set; }
        public static MessageTag AdminFindClassRequest { get; private set; }
        public static MessageTag AdminFindClassesRequest { get; private set; }
        /// <summary>
        /// AdminFindClassesSuccess sits before UltrasonicClasses, a List, and TotalCount, an
        /// Integer.
        /// </summary>
        public static MessageTag AdminFindClassesSuccess { get; private set; }
        public static MessageTag UltrasonicClasses { get; private set; }
        /// <summary>
        /// TotalCount, like PageIndex and PageSize at the end, is an Integer.
        /// </summary>
        public static MessageTag TotalCount { get; private set; }
        /// <summary>
        /// AdminFindStudentsRequest and AdminFindStudentsSuccess are Dictionary.
        /// </summary>
        public static MessageTag AdminFindStudentsRequest { get; private set; }
        public static MessageTag AdminFindStudentsSuccess { get; private set; }
        public static MessageTag AdminGetStudentsByAssistantIdRequest { get; private set; }
        /// <summary>
        /// AdminGetStudentsByAssistantIdResult is followed by Students and IdleStudents, both List.
        /// </summary>
        public static MessageTag AdminGetStudentsByAssistantIdResult { get; private set; }
        public static MessageTag Students { get; private set; }
        public static MessageTag IdleStudents { get; private set; }
        public static MessageTag AdminUpdateClassRequest { get; private set; }
        /// <summary>
        /// TerminalMessage is a Dictionary and OrganizationName a String, declared between the
        /// class and course tags.
        /// </summary>
        public static MessageTag TerminalMessage { get; private set; }
        public static MessageTag OrganizationName { get; private set; }
        /// <summary>
        /// AdminApplyCourseRequest starts the course tags: Information and Poster are String, Price
        /// Float, StarTime and Deadline DateTime, Duration Integer.
        /// </summary>
        public static MessageTag AdminApplyCourseRequest { get; private set; }
        public static MessageTag Information { get; private set; }
        /// <summary>
        /// Price is the only Float tag in this class.
        /// </summary>
        public static MessageTag Price { get; private set; }
        public static MessageTag StarTime { get; private set; }
        public static MessageTag Duration { get; private set; }
        public static MessageTag Deadline { get; private set; }
        public static MessageTag Poster { get; private set; }
        public static MessageTag AdminApplyCourseSuccess { get; private set; }
        public static MessageTag AdminChangeApplyStateRequest { get; private set; }
        /// <summary>
        /// ApplyState is an Integer, like State in the class tags.
        /// </summary>
        public static MessageTag ApplyState { get; private set; }
        public static MessageTag AdminChangeCourseInfoRequest { get; private set; }
        public static MessageTag AdminChangeCourseOwnersRequest { get; private set; }
        /// <summary>
        /// AdminCourseMessage is a Dictionary; CourseIds and Courses are List.
        /// </summary>
        public static MessageTag AdminCourseMessage { get; private set; }
        public static MessageTag AdminDeleteCourseRequest { get; private set; }
        /// <summary>
        /// CourseIds is a List and CourseId, in the class tags, a String.
        /// </summary>
        public static MessageTag CourseIds { get; private set; }
        /// <summary>
        /// AdminFindCourse and AdminFindCourseResult are separate from AdminFindCoursesRequest and
        /// AdminGetCoursesSuccess; all four are Dictionary.
        /// </summary>
        public static MessageTag AdminFindCourse { get; private set; }
        public static MessageTag AdminFindCourseResult { get; private set; }
        public static MessageTag AdminFindCoursesRequest { get; private set; }
        public static MessageTag AdminGetCoursesSuccess { get; private set; }
        public static MessageTag Courses { get; private set; }
        /// <summary>
        /// AdminTeacherMessage is a Dictionary; NickName and Introduction are String and
        /// SmallAvatar Binary.
        /// </summary>
        public static MessageTag AdminTeacherMessage { get; private set; }
        public static MessageTag NickName { get; private set; }
        public static MessageTag Introduction { get; private set; }
        /// <summary>
        /// SmallAvatar is the only Binary tag in this class.
        /// </summary>
        public static MessageTag SmallAvatar { get; private set; }
        public static MessageTag FindCourseOwnersRequest { get; private set; }
        /// <summary>
        /// UserGroupInfo, UserInfo and UserInfoWithExtend are Dictionary; UserNames between them is
        /// a List.
        /// </summary>
        public static MessageTag UserGroupInfo { get; private set; }
        public static MessageTag UserNames { get; private set; }
        public static MessageTag UserInfo { get; private set; }
        public static MessageTag UserInfoWithExtend { get; private set; }
        /// <summary>
        /// WithdrawFeatureFromAllUsersRequest is a Dictionary, the last request tag declared.
        /// </summary>
        public static MessageTag WithdrawFeatureFromAllUsersRequest { get; private set; }
        public static MessageTag PageIndex { get; private set; }
        public static MessageTag PageSize { get; private set; }
        /// <summary>
        /// A new tag needs a property, an AdminTagId member and a line in InitializeTags, or it is
        /// never assigned.
        /// </summary>
        public static MessageTag Keyword { get; private set; }

        /// <summary>
        /// Builds every tag once; each line creates a new AdminTag, assignable to MessageTag, from
        /// the matching AdminTagId member and a TransferType.
        /// </summary>
        internal static void InitializeTags()
        {
            // A repeat call skips the block, so tag objects already read stay the same instances.
            if (!_initialized)
            {
                // Assignments run in declaration order; the first is FindAllAdminsResult and the
                // last Keyword.
                FindAllAdminsResult = new AdminTag(AdminTagId.FindAllAdminsResult, TransferType.Dictionary);
                AdminInfoes = new AdminTag(AdminTagId.AdminInfoes, TransferType.List);
                FindAllCountries = new AdminTag(AdminTagId.FindAllCountries, TransferType.Dictionary);
                FindAllCountriesResult = new AdminTag(AdminTagId.FindAllCountriesResult, TransferType.Dictionary);
                Countries = new AdminTag(AdminTagId.Countries, TransferType.List);
                FindAllOrganizationsRequest = new AdminTag(AdminTagId.FindAllOrganizationsRequest, TransferType.Dictionary);
                // ID gets AdminTagId.ID, its own member, not AdminId's.
                ID = new AdminTag(AdminTagId.ID, TransferType.String);
                FindAllOrganizationsResult = new AdminTag(AdminTagId.FindAllOrganizationsResult, TransferType.Dictionary);
                Organizations = new AdminTag(AdminTagId.Organizations, TransferType.List);
                FindProvinces = new AdminTag(AdminTagId.FindProvinces, TransferType.Dictionary);
                Provinces = new AdminTag(AdminTagId.Provinces, TransferType.List);
                FindAllTerminalsRequest = new AdminTag(AdminTagId.FindAllTerminalsRequest, TransferType.Dictionary);
                // AdminId is the String id; its List form, AdminIds, is built with RemoveAdmin, so
                // a tag's singular and plural can sit far apart in this list.
                AdminId = new AdminTag(AdminTagId.AdminId, TransferType.String);
                FindAllTerminalsResult = new AdminTag(AdminTagId.FindAllTerminalsResult, TransferType.Dictionary);
                Terminals = new AdminTag(AdminTagId.Terminals, TransferType.List);
                FindAllUserGroupsRequest = new AdminTag(AdminTagId.FindAllUserGroupsRequest, TransferType.Dictionary);
                FindAllUserGroupsResult = new AdminTag(AdminTagId.FindAllUserGroupsResult, TransferType.Dictionary);
                // UserGroupInfoes is a List; UserGroupInfo, built near the end, is the Dictionary.
                UserGroupInfoes = new AdminTag(AdminTagId.UserGroupInfoes, TransferType.List);
                FindAllUsersRequest = new AdminTag(AdminTagId.FindAllUsersRequest, TransferType.Dictionary);
                FindAllUsersResult = new AdminTag(AdminTagId.FindAllUsersResult, TransferType.Dictionary);
                UserInfoes = new AdminTag(AdminTagId.UserInfoes, TransferType.List);
                FindAllVisitorInfoRequest = new AdminTag(AdminTagId.FindAllVisitorInfoRequest, TransferType.Dictionary);
                FindApplications = new AdminTag(AdminTagId.FindApplications, TransferType.Dictionary);
                Applications = new AdminTag(AdminTagId.Applications, TransferType.List);
                FindAssignRoleUsersRequest = new AdminTag(AdminTagId.FindAssignRoleUsersRequest, TransferType.Dictionary);
                // Built from AdminTagId.RoleType, not AddressBookTagId.RoleType, so this object is
                // not the address book one.
                RoleType = new AdminTag(AdminTagId.RoleType, TransferType.Integer);
                FindAssignRoleUsersResult = new AdminTag(AdminTagId.FindAssignRoleUsersResult, TransferType.Dictionary);
                FindAvailableCoursesRequest = new AdminTag(AdminTagId.FindAvailableCoursesRequest, TransferType.Dictionary);
                // FindCitiesByCountry is built before CountryId and FindCitiesByCountryResult,
                // following the declarations, so the three country-city tags stay together.
                FindCitiesByCountry = new AdminTag(AdminTagId.FindCitiesByCountry, TransferType.Dictionary);
                CountryId = new AdminTag(AdminTagId.CountryId, TransferType.String);
                FindCitiesByCountryResult = new AdminTag(AdminTagId.FindCitiesByCountryResult, TransferType.Dictionary);
                Cities = new AdminTag(AdminTagId.Cities, TransferType.List);
                FindCitiesByProvince = new AdminTag(AdminTagId.FindCitiesByProvince, TransferType.Dictionary);
                FindFeatureInfoes = new AdminTag(AdminTagId.FindFeatureInfoes, TransferType.Dictionary);
                FindGroupsByUserRequest = new AdminTag(AdminTagId.FindGroupsByUserRequest, TransferType.Dictionary);
                UserId = new AdminTag(AdminTagId.UserId, TransferType.String);
                FindDiagnosisPackageOwnersRequest = new AdminTag(AdminTagId.FindDiagnosisPackageOwnersRequest, TransferType.Dictionary);
                DiagnosisPackageId = new AdminTag(AdminTagId.DiagnosisPackageId, TransferType.String);
                FindUserOwnersRequest = new AdminTag(AdminTagId.FindUserOwnersRequest, TransferType.Dictionary);
                // ModifyUserGroupRequest, ModifyUserGroupUsersRequest and ModifyUser are
                // Dictionary; only the last lacks the Request suffix.
                ModifyUserGroupRequest = new AdminTag(AdminTagId.ModifyUserGroupRequest, TransferType.Dictionary);
                ApplyDescription = new AdminTag(AdminTagId.ApplyDescription, TransferType.String);
                Name = new AdminTag(AdminTagId.Name, TransferType.String);
                ModifyUserGroupUsersRequest = new AdminTag(AdminTagId.ModifyUserGroupUsersRequest, TransferType.Dictionary);
                UserGroupId = new AdminTag(AdminTagId.UserGroupId, TransferType.String);
                UserGroupIds = new AdminTag(AdminTagId.UserGroupIds, TransferType.List);
                ModifyUser = new AdminTag(AdminTagId.ModifyUser, TransferType.Dictionary);
                // LastName is built before FirstName, following the declarations; both are String.
                LastName = new AdminTag(AdminTagId.LastName, TransferType.String);
                FirstName = new AdminTag(AdminTagId.FirstName, TransferType.String);
                Phone = new AdminTag(AdminTagId.Phone, TransferType.String);
                Email = new AdminTag(AdminTagId.Email, TransferType.String);
                // UserPermission is Integer, built with the ModifyUser fields.
                UserPermission = new AdminTag(AdminTagId.UserPermission, TransferType.Integer);
                NewAdmin = new AdminTag(AdminTagId.NewAdmin, TransferType.Dictionary);
                Password = new AdminTag(AdminTagId.Password, TransferType.String);
                FeatureIds = new AdminTag(AdminTagId.FeatureIds, TransferType.List);
                NewFeatureRequest = new AdminTag(AdminTagId.NewFeatureRequest, TransferType.Dictionary);
                // IsDefault and AssignToAllUsers are Bool, built with NewFeatureRequest.
                IsDefault = new AdminTag(AdminTagId.IsDefault, TransferType.Bool);
                AssignToAllUsers = new AdminTag(AdminTagId.AssignToAllUsers, TransferType.Bool);
                // NewOrganization has no Request suffix, yet NewOrganizationResult follows it like
                // the Request-Result pairs.
                NewOrganization = new AdminTag(AdminTagId.NewOrganization, TransferType.Dictionary);
                ProvinceId = new AdminTag(AdminTagId.ProvinceId, TransferType.String);
                CityId = new AdminTag(AdminTagId.CityId, TransferType.String);
                MaxWorkOrderNumber = new AdminTag(AdminTagId.MaxWorkOrderNumber, TransferType.Integer);
                NewOrganizationResult = new AdminTag(AdminTagId.NewOrganizationResult, TransferType.Dictionary);
                NewTerminalRequest = new AdminTag(AdminTagId.NewTerminalRequest, TransferType.Dictionary);
                TerminalDescription = new AdminTag(AdminTagId.TerminalDescription, TransferType.String);
                SerialNumber = new AdminTag(AdminTagId.SerialNumber, TransferType.String);
                Model = new AdminTag(AdminTagId.Model, TransferType.String);
                OrganizationId = new AdminTag(AdminTagId.OrganizationId, TransferType.String);
                // SupportLive and AssignedToUser are Bool tags among the terminal fields.
                SupportLive = new AdminTag(AdminTagId.SupportLive, TransferType.Bool);
                AssignedToUser = new AdminTag(AdminTagId.AssignedToUser, TransferType.Bool);
                NewTerminalResult = new AdminTag(AdminTagId.NewTerminalResult, TransferType.Dictionary);
                TerminalId = new AdminTag(AdminTagId.TerminalId, TransferType.String);
                NewUserGroupRequest = new AdminTag(AdminTagId.NewUserGroupRequest, TransferType.Dictionary);
                // NewUser is a Dictionary with no Request suffix, and UserType after it is an
                // Integer.
                NewUser = new AdminTag(AdminTagId.NewUser, TransferType.Dictionary);
                UserType = new AdminTag(AdminTagId.UserType, TransferType.Integer);
                ApplicationId = new AdminTag(AdminTagId.ApplicationId, TransferType.String);
                ApplicationIds = new AdminTag(AdminTagId.ApplicationIds, TransferType.List);
                Organization = new AdminTag(AdminTagId.Organization, TransferType.Dictionary);
                AccountName = new AdminTag(AdminTagId.AccountName, TransferType.String);
                // CreateTime is the first of three DateTime tags; StarTime and Deadline are built
                // with the course tags.
                CreateTime = new AdminTag(AdminTagId.CreateTime, TransferType.DateTime);
                DiagnosisPackageIds = new AdminTag(AdminTagId.DiagnosisPackageIds, TransferType.List);
                // CountryMessage, ProvinceMessage and CityMessage are built one after another as
                // Dictionary tags.
                CountryMessage = new AdminTag(AdminTagId.CountryMessage, TransferType.Dictionary);
                ProvinceMessage = new AdminTag(AdminTagId.ProvinceMessage, TransferType.Dictionary);
                CityMessage = new AdminTag(AdminTagId.CityMessage, TransferType.Dictionary);
                OwnerInfo = new AdminTag(AdminTagId.OwnerInfo, TransferType.Dictionary);
                AdminInfo = new AdminTag(AdminTagId.AdminInfo, TransferType.Dictionary);
                AdminShare = new AdminTag(AdminTagId.AdminShare, TransferType.Dictionary);
                AdminShareMapping = new AdminTag(AdminTagId.AdminShareMapping, TransferType.Dictionary);
                ShareAdminId = new AdminTag(AdminTagId.ShareAdminId, TransferType.String);
                ShareAdminName = new AdminTag(AdminTagId.ShareAdminName, TransferType.String);
                ReceiveAdminId = new AdminTag(AdminTagId.ReceiveAdminId, TransferType.String);
                ReceiveAdminName = new AdminTag(AdminTagId.ReceiveAdminName, TransferType.String);
                // RemedicalUser is a Dictionary tag built between the admin share names and
                // RemoveAdmin.
                RemedicalUser = new AdminTag(AdminTagId.RemedicalUser, TransferType.Dictionary);
                RemoveAdmin = new AdminTag(AdminTagId.RemoveAdmin, TransferType.Dictionary);
                AdminIds = new AdminTag(AdminTagId.AdminIds, TransferType.List);
                RemoveFeatureRequest = new AdminTag(AdminTagId.RemoveFeatureRequest, TransferType.Dictionary);
                RemoveOrganization = new AdminTag(AdminTagId.RemoveOrganization, TransferType.Dictionary);
                OrganizationIds = new AdminTag(AdminTagId.OrganizationIds, TransferType.List);
                RemoveTerminalRequest = new AdminTag(AdminTagId.RemoveTerminalRequest, TransferType.Dictionary);
                TerminalIds = new AdminTag(AdminTagId.TerminalIds, TransferType.List);
                RemoveUserGroupRequest = new AdminTag(AdminTagId.RemoveUserGroupRequest, TransferType.Dictionary);
                RemoveUser = new AdminTag(AdminTagId.RemoveUser, TransferType.Dictionary);
                UserIds = new AdminTag(AdminTagId.UserIds, TransferType.List);
                RemoveVisitorRequest = new AdminTag(AdminTagId.RemoveVisitorRequest, TransferType.Dictionary);
                // DeleteFromDb is Bool and Number Integer.
                DeleteFromDb = new AdminTag(AdminTagId.DeleteFromDb, TransferType.Bool);
                Number = new AdminTag(AdminTagId.Number, TransferType.Integer);
                AdminAssignAssistantsRequest = new AdminTag(AdminTagId.AdminAssignAssistantsRequest, TransferType.Dictionary);
                ClassId = new AdminTag(AdminTagId.ClassId, TransferType.String);
                CourseId = new AdminTag(AdminTagId.CourseId, TransferType.String);
                AssistantIds = new AdminTag(AdminTagId.AssistantIds, TransferType.List);
                // AdminAssignStudentsRequest is a Dictionary, built before GroupId and StudentIds.
                AdminAssignStudentsRequest = new AdminTag(AdminTagId.AdminAssignStudentsRequest, TransferType.Dictionary);
                GroupId = new AdminTag(AdminTagId.GroupId, TransferType.String);
                StudentIds = new AdminTag(AdminTagId.StudentIds, TransferType.List);
                AdminClassMessage = new AdminTag(AdminTagId.AdminClassMessage, TransferType.Dictionary);
                Description = new AdminTag(AdminTagId.Description, TransferType.String);
                State = new AdminTag(AdminTagId.State, TransferType.Integer);
                StudentsCount = new AdminTag(AdminTagId.StudentsCount, TransferType.Integer);
                TeacherName = new AdminTag(AdminTagId.TeacherName, TransferType.String);
                AdminCreateClassRequest = new AdminTag(AdminTagId.AdminCreateClassRequest, TransferType.Dictionary);
                TeacherId = new AdminTag(AdminTagId.TeacherId, TransferType.String);
                AdminCreateClassSuccess = new AdminTag(AdminTagId.AdminCreateClassSuccess, TransferType.Dictionary);
                AdminDeleteClassesRequest = new AdminTag(AdminTagId.AdminDeleteClassesRequest, TransferType.Dictionary);
                ClassIds = new AdminTag(AdminTagId.ClassIds, TransferType.List);
                AdminDistributionStudentsRequest = new AdminTag(AdminTagId.AdminDistributionStudentsRequest, TransferType.Dictionary);
                AssistantId = new AdminTag(AdminTagId.AssistantId, TransferType.String);
                // AdminFindAssistantsRequest and AdminFindAssistantsSuccess are a Dictionary pair,
                // the request built first.
                AdminFindAssistantsRequest = new AdminTag(AdminTagId.AdminFindAssistantsRequest, TransferType.Dictionary);
                AdminFindAssistantsSuccess = new AdminTag(AdminTagId.AdminFindAssistantsSuccess, TransferType.Dictionary);
                AdminFindClassRequest = new AdminTag(AdminTagId.AdminFindClassRequest, TransferType.Dictionary);
                AdminFindClassesRequest = new AdminTag(AdminTagId.AdminFindClassesRequest, TransferType.Dictionary);
                AdminFindClassesSuccess = new AdminTag(AdminTagId.AdminFindClassesSuccess, TransferType.Dictionary);
                // UltrasonicClasses is a List and TotalCount an Integer, built with
                // AdminFindClassesSuccess.
                UltrasonicClasses = new AdminTag(AdminTagId.UltrasonicClasses, TransferType.List);
                TotalCount = new AdminTag(AdminTagId.TotalCount, TransferType.Integer);
                AdminFindStudentsRequest = new AdminTag(AdminTagId.AdminFindStudentsRequest, TransferType.Dictionary);
                AdminFindStudentsSuccess = new AdminTag(AdminTagId.AdminFindStudentsSuccess, TransferType.Dictionary);
                AdminGetStudentsByAssistantIdRequest = new AdminTag(AdminTagId.AdminGetStudentsByAssistantIdRequest, TransferType.Dictionary);
                AdminGetStudentsByAssistantIdResult = new AdminTag(AdminTagId.AdminGetStudentsByAssistantIdResult, TransferType.Dictionary);
                Students = new AdminTag(AdminTagId.Students, TransferType.List);
                IdleStudents = new AdminTag(AdminTagId.IdleStudents, TransferType.List);
                // AdminUpdateClassRequest is a Dictionary, the last class tag before
                // TerminalMessage.
                AdminUpdateClassRequest = new AdminTag(AdminTagId.AdminUpdateClassRequest, TransferType.Dictionary);
                TerminalMessage = new AdminTag(AdminTagId.TerminalMessage, TransferType.Dictionary);
                OrganizationName = new AdminTag(AdminTagId.OrganizationName, TransferType.String);
                AdminApplyCourseRequest = new AdminTag(AdminTagId.AdminApplyCourseRequest, TransferType.Dictionary);
                Information = new AdminTag(AdminTagId.Information, TransferType.String);
                Price = new AdminTag(AdminTagId.Price, TransferType.Float);
                // StarTime is built as DateTime; Duration between StarTime and Deadline is an
                // Integer.
                StarTime = new AdminTag(AdminTagId.StarTime, TransferType.DateTime);
                Duration = new AdminTag(AdminTagId.Duration, TransferType.Integer);
                Deadline = new AdminTag(AdminTagId.Deadline, TransferType.DateTime);
                Poster = new AdminTag(AdminTagId.Poster, TransferType.String);
                AdminApplyCourseSuccess = new AdminTag(AdminTagId.AdminApplyCourseSuccess, TransferType.Dictionary);
                // AdminChangeApplyStateRequest is built before ApplyState, an Integer.
                AdminChangeApplyStateRequest = new AdminTag(AdminTagId.AdminChangeApplyStateRequest, TransferType.Dictionary);
                ApplyState = new AdminTag(AdminTagId.ApplyState, TransferType.Integer);
                AdminChangeCourseInfoRequest = new AdminTag(AdminTagId.AdminChangeCourseInfoRequest, TransferType.Dictionary);
                AdminChangeCourseOwnersRequest = new AdminTag(AdminTagId.AdminChangeCourseOwnersRequest, TransferType.Dictionary);
                AdminCourseMessage = new AdminTag(AdminTagId.AdminCourseMessage, TransferType.Dictionary);
                AdminDeleteCourseRequest = new AdminTag(AdminTagId.AdminDeleteCourseRequest, TransferType.Dictionary);
                CourseIds = new AdminTag(AdminTagId.CourseIds, TransferType.List);
                // AdminFindCourse has no Request suffix; it and its Result are Dictionary.
                AdminFindCourse = new AdminTag(AdminTagId.AdminFindCourse, TransferType.Dictionary);
                AdminFindCourseResult = new AdminTag(AdminTagId.AdminFindCourseResult, TransferType.Dictionary);
                AdminFindCoursesRequest = new AdminTag(AdminTagId.AdminFindCoursesRequest, TransferType.Dictionary);
                AdminGetCoursesSuccess = new AdminTag(AdminTagId.AdminGetCoursesSuccess, TransferType.Dictionary);
                Courses = new AdminTag(AdminTagId.Courses, TransferType.List);
                AdminTeacherMessage = new AdminTag(AdminTagId.AdminTeacherMessage, TransferType.Dictionary);
                NickName = new AdminTag(AdminTagId.NickName, TransferType.String);
                Introduction = new AdminTag(AdminTagId.Introduction, TransferType.String);
                SmallAvatar = new AdminTag(AdminTagId.SmallAvatar, TransferType.Binary);
                FindCourseOwnersRequest = new AdminTag(AdminTagId.FindCourseOwnersRequest, TransferType.Dictionary);
                // UserGroupInfo is the Dictionary counterpart of the UserGroupInfoes List built
                // near the top.
                UserGroupInfo = new AdminTag(AdminTagId.UserGroupInfo, TransferType.Dictionary);
                UserNames = new AdminTag(AdminTagId.UserNames, TransferType.List);
                UserInfo = new AdminTag(AdminTagId.UserInfo, TransferType.Dictionary);
                // UserInfoWithExtend is a Dictionary separate from UserInfo.
                UserInfoWithExtend = new AdminTag(AdminTagId.UserInfoWithExtend, TransferType.Dictionary);
                WithdrawFeatureFromAllUsersRequest = new AdminTag(AdminTagId.WithdrawFeatureFromAllUsersRequest, TransferType.Dictionary);
                // PageIndex and PageSize are Integer tags, built after
                // WithdrawFeatureFromAllUsersRequest.
                PageIndex = new AdminTag(AdminTagId.PageIndex, TransferType.Integer);
                PageSize = new AdminTag(AdminTagId.PageSize, TransferType.Integer);
                // Keyword is String, the last tag built before the flag is set.
                Keyword = new AdminTag(AdminTagId.Keyword, TransferType.String);
                // Set only after every tag exists; if a constructor throws, the flag stays false
                // and the next call rebuilds all tags from the first line, replacing those already
                // made.
                _initialized = true;
            }
        }
    }
}
