/*
 * Holds one work order: the patient, the terminal, the organization and the doctor, with the
 * order's number, times, source and state. Exam packages and medical histories are collected in
 * private lists that grow only through AddPackage and AddMedicalHistory, with no duplicate or null
 * check.
 */
using System;
using System.Collections.Generic;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// An appointment of a patient for diagnosis packages on a terminal.
    /// </summary>
    public class WorkOrder
    {
        /// <summary>
        /// Both lists are created empty with the order and are never reassigned, so an order
        /// without packages or histories has empty lists, not null.
        /// </summary>
        private readonly List<ExamPackage> _packages = new List<ExamPackage>();
        private readonly List<MedicalHistory> _medicalHistories = new List<MedicalHistory>();

        public string Id { get; set; }

        public int Number { get; set; }

        public DateTime AppointmentTime { get; set; }

        public DateTime CreateTime { get; set; }

        public WorkOrderSource Source { get; set; }

        public WorkOrderState State { get; set; }

        public string TerminalId { get; set; }

        public string TerminalDesc { get; set; }

        public string OrganizationId { get; set; }

        public string OrganizationDesc { get; set; }

        public string DoctorId { get; set; }

        public string IdentityCardId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public DateTime Birthday { get; set; }

        public GenderType GenderType { get; set; }

        public void AddPackage(ExamPackage package)
        {
            _packages.Add(package);
        }

        public void AddMedicalHistory(MedicalHistory medicalHistory)
        {
            _medicalHistories.Add(medicalHistory);
        }
    }
}
