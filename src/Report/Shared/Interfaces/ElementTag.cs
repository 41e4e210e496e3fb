/*
 * Defines the tags that name report values: a fixed set of static instances plus DefaultTags,
 * which lists all of them in declaration order. Equality looks only at Id and Name, so IsDefault
 * and ElementTagType take no part. A tag rebuilt elsewhere with the same two strings matches a
 * static one, whether compared directly or used as a key. GetHashCode hashes Id alone, which keeps
 * equal tags in the same hash bucket.
 */
using System.Collections.Generic;

namespace Alsaren.miviVel.Report.Shared.Interfaces
{
    /// <summary>
    /// Names the value an element shows or takes. Tags with the same Id and Name are equal, so a
    /// tag read back from JSON finds its value in a report.
    /// </summary>
    public class ElementTag
    {
        /// <summary>
        /// Every built-in tag uses the same string for Id and Name and passes true for isDefault.
        /// Only ReportDescription and ReportSummary are DiagnosticEntry; the rest are General.
        /// </summary>
        public static readonly ElementTag ReportType = new ElementTag("ReportType", "ReportType", true, ElementTagType.General);
        public static readonly ElementTag RecordId = new ElementTag("RecordId", "RecordId", true, ElementTagType.General);
        public static readonly ElementTag ExamId = new ElementTag("ExamId", "ExamId", true, ElementTagType.General);
        public static readonly ElementTag CreateTime = new ElementTag("CreateTime", "CreateTime", true, ElementTagType.General);
        public static readonly ElementTag UpdateTime = new ElementTag("UpdateTime", "UpdateTime", true, ElementTagType.General);
        public static readonly ElementTag CreateUserId = new ElementTag("CreateUserId", "CreateUserId", true, ElementTagType.General);
        public static readonly ElementTag CreateUserName = new ElementTag("CreateUserName", "CreateUserName", true, ElementTagType.General);
        public static readonly ElementTag CreateUserNickName = new ElementTag("CreateUserNickName", "CreateUserNickName", true, ElementTagType.General);
        public static readonly ElementTag CreateUserFirstName = new ElementTag("CreateUserFirstName", "CreateUserFirstName", true, ElementTagType.General);
        public static readonly ElementTag CreateUserLastName = new ElementTag("CreateUserLastName", "CreateUserLastName", true, ElementTagType.General);
        public static readonly ElementTag HospitalName = new ElementTag("HospitalName", "HospitalName", true, ElementTagType.General);
        public static readonly ElementTag PatientId = new ElementTag("PatientId", "PatientId", true, ElementTagType.General);
        public static readonly ElementTag PatientName = new ElementTag("PatientName", "PatientName", true, ElementTagType.General);
        public static readonly ElementTag PatientAge = new ElementTag("PatientAge", "PatientAge", true, ElementTagType.General);
        public static readonly ElementTag PatientGender = new ElementTag("PatientGender", "PatientGender", true, ElementTagType.General);
        public static readonly ElementTag PatientBirthday = new ElementTag("PatientBirthday", "PatientBirthday", true, ElementTagType.General);
        public static readonly ElementTag PatientExamDate = new ElementTag("PatientExamDate", "PatientExamDate", true, ElementTagType.General);
        public static readonly ElementTag PatientLMP = new ElementTag("PatientLMP", "PatientLMP", true, ElementTagType.General);
        public static readonly ElementTag PatientGA = new ElementTag("PatientGA", "PatientGA", true, ElementTagType.General);
        public static readonly ElementTag PatientEDD = new ElementTag("PatientEDD", "PatientEDD", true, ElementTagType.General);
        public static readonly ElementTag PatientPerfPhysician = new ElementTag("PatientPerfPhysician", "PatientPerfPhysician", true, ElementTagType.General);
        public static readonly ElementTag ReportTime = new ElementTag("ReportTime", "ReportTime", true, ElementTagType.General);
        public static readonly ElementTag ReportPhysician = new ElementTag("ReportPhysician", "ReportPhysician", true, ElementTagType.General);
        public static readonly ElementTag ReportDescription = new ElementTag("ReportDescription", "ReportDescription", true, ElementTagType.DiagnosticEntry);
        public static readonly ElementTag ReportSummary = new ElementTag("ReportSummary", "ReportSummary", true, ElementTagType.DiagnosticEntry);
        public static readonly ElementTag ReportImages = new ElementTag("ReportImages", "ReportImages", true, ElementTagType.General);
        public static readonly ElementTag ReportWorkSheet = new ElementTag("ReportWorkSheet", "ReportWorkSheet", true, ElementTagType.General);
        public static readonly ElementTag ReportOBGraph = new ElementTag("ReportOBGraph", "ReportOBGraph", true, ElementTagType.General);
        public static readonly ElementTag FetusA = new ElementTag("FetusA", "FetusA", true, ElementTagType.General);
        public static readonly ElementTag FetusB = new ElementTag("FetusB", "FetusB", true, ElementTagType.General);
        public static readonly ElementTag FetusC = new ElementTag("FetusC", "FetusC", true, ElementTagType.General);
        /// <summary>
        /// Static field initialisers run in textual order, so all thirty-two tags exist before
        /// DefaultTags, declared below them, builds its array. If DefaultTags were moved above a
        /// tag, that tag's slot in the array would hold null.
        /// </summary>
        public static readonly ElementTag FetusD = new ElementTag("FetusD", "FetusD", true, ElementTagType.General);

        /// <summary>
        /// The tags the program defines.
        /// </summary>
        public static readonly IEnumerable<ElementTag> DefaultTags = new[]
        {
            ReportType,
            RecordId,
            ExamId,
            CreateTime,
            UpdateTime,
            CreateUserId,
            CreateUserName,
            CreateUserNickName,
            CreateUserFirstName,
            CreateUserLastName,
            HospitalName,
            PatientId,
            PatientName,
            PatientAge,
            PatientGender,
            PatientBirthday,
            PatientExamDate,
            PatientLMP,
            PatientGA,
            PatientEDD,
            PatientPerfPhysician,
            ReportTime,
            ReportPhysician,
            ReportDescription,
            ReportSummary,
            ReportImages,
            ReportWorkSheet,
            ReportOBGraph,
            FetusA,
            FetusB,
            FetusC,
            FetusD
        };

        /// <summary>
        /// Id may be null. Equals compares strings with ==, so two tags with null Ids and equal
        /// Names count as equal, and GetHashCode gives both 0.
        /// </summary>
        public string Id { get; }

        public string Name { get; }

        /// <summary>
        /// The caller chooses isDefault for tags outside DefaultTags. The constructor stores it
        /// without checking it against the built-in list.
        /// </summary>
        public bool IsDefault { get; }

        public ElementTagType ElementTagType { get; }

        /// <summary>
        /// Stores the four values unchanged. Nothing checks that Id and Name are non-null or that
        /// an Id is unique among tags.
        /// </summary>
        public ElementTag(string id, string name, bool isDefault, ElementTagType elementTagType)
        {
            Id = id;
            Name = name;
            IsDefault = isDefault;
            ElementTagType = elementTagType;
        }

        /// <summary>
        /// String == compares by value. For example, new ElementTag("PatientId", "PatientId",
        /// false, ElementTagType.DiagnosticEntry) equals ElementTag.PatientId, while a tag with Id
        /// "PatientId" and Name "Patient ID" does not. A null argument or a non-ElementTag object
        /// gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ElementTag other && Id == other.Id && Name == other.Name;
        }

        /// <summary>
        /// Hashing Id alone is consistent with Equals, because equal tags share an Id and so share
        /// a hash. Tags with the same Id but different Names land in the same bucket, and Equals
        /// tells them apart. For a null Id, the ?. and ?? give 0 instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            return Id?.GetHashCode() ?? 0;
        }
    }
}
