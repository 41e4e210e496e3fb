/*
 * Names the patient, examination and physician details that are told apart by type, ending with
 * owner, species and breed entries. Members take implicit values from zero in declaration order,
 * so inserting or reordering members changes the numbers of those that follow.
 */
namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces
{
    public enum PatientInfoType
    {
        PatientId,
		PatientName,
        PatientAge,
        PatientBirthday,
        PatientGender,
        PatientPhoneNumber,
        PatientExamDate,
        PatientLMP,
        PatientGA,
        PatientEDD,
        PatientPerfPhysician,
        PatientInspectionItems,
        PatientInspectionSite,
        PatientExaminationWay,
        PatientCheckNumber,
        PatientApplicationDepartment,
        PatientDeviceNumber,
        PatientOutpatientNumber,
        PatientUltrasonicNumber,
        PerformingPhysician,
        ReferringPhysician,
        InspectionPhysician,
        Owner, //所有着
        Species, //动物类型
        Breed
        
    }
}
