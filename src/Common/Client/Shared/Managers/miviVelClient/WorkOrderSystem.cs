/*
 * Sends work-order requests to the server through a ClientLeaf and maps the replies into
 * client-side data objects: it lists, creates, updates and deletes work orders, and loads the exam
 * packages and doctors available to an organization. Initialize must run before any other call,
 * because every request goes through _clientLeaf, which starts as null. Each request is sent with
 * a 10000 timeout argument, and its reply is converted to the expected success type. A null
 * conversion or an unwanted result code becomes an InvalidOperationException. Only the listing
 * path converts server times to local time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Protocol.Messages.Client.WorkOrder;
using Alsaren.miviVel.Protocol.Messages.Client;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient
{
   public class WorkOrderSystem : IWorkOrderSystem
    {
        /// <summary>
        /// Both fields are assigned only by Initialize. _accountId is sent as the creating account
        /// in CreateWorkOrderAsync.
        /// </summary>
        private ClientLeaf _clientLeaf = null;
        private string _accountId = null;

        public void Initialize(string accountId, ClientLeaf clientLeaf)
        {
            _clientLeaf = clientLeaf;
            _accountId = accountId;
        }

        /// <summary>
        /// Turns the filter into one paged load request and rebuilds each returned work order,
        /// together with its packages, exam items and medical histories, as client-side objects.
        /// </summary>
        public async Task<WorkOrdersResult> GetWorkOrdersAsync(IWorkOrderFilter filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("WorkOrderFilter");
            }
            WorkOrderFilterMessage workOrderFilterMessage = new WorkOrderFilterMessage(filter.StartTime, filter.EndTime, filter.PatientName, filter.PatientIdentityCardId,
                                                                                        filter.SourceName, filter.WorkOrderSources, filter.WorkOrderStates, filter.OrganizationIds, filter.TerminalIds);
            int startindex = filter.StartIndex;
            int count = filter.Count;

            // The start index becomes a page number, rounded up when it is not a multiple of the
            // page size. For example, start 20 with count 10 gives page 2, start 25 with count 10
            // gives 2+1=3, and start 0 gives 0. A count of 0 throws DivideByZeroException at the
            // modulo.
            int pageIndex = (startindex % count == 0) ? (startindex / count) : (startindex / count + 1);
            LoadWorkOrdersRequest loadWorkOrdersRequest = new LoadWorkOrdersRequest(workOrderFilterMessage,
                                                                                     pageIndex, count,
                                                                                    "",
                                                                                    false);
       
            // A null conversion counts as failure and falls through to the throw at the end of the
            // method.
            var result = Alsaren.miviVel.Protocol.Messages.Client.WorkOrder.LoadWorkOrdersSuccess.Convert(await _clientLeaf.SendAsync(loadWorkOrdersRequest, 10000));
            if (result != null)
            {
                List<Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.WorkOrder> workOrders = new List<Interfaces.Data.WorkOrder>();
                foreach (var workOrder in result.WorkOrders)
                {
                    // AppointmentTime is converted to local time here, whereas
                    // CreateWorkOrderAsync returns the reply's time unchanged.
                    Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.WorkOrder wo = new Interfaces.Data.WorkOrder()
                    {
                        Id = workOrder.Id,
                        AppointmentTime = workOrder.AppointmentTime.ToLocalTime(),
                        Number = workOrder.Number,
                        Source = workOrder.Source,
                        State = workOrder.State,
                    };
                    // Terminal, Organization and Patient may each be absent, and the matching
                    // fields then keep the WorkOrder defaults.
                    if (workOrder.Terminal != null)
                    {
                        wo.TerminalId = workOrder.Terminal.TerminalId;
                        // A non-empty description is preferred, and a null or empty one falls back
                        // to Name. Organizations, packages and exam items use the same rule.
                        wo.TerminalDesc = (string.IsNullOrEmpty(workOrder.Terminal.Description)) ? workOrder.Terminal.Name : workOrder.Terminal.Description;
                    }
                    if (workOrder.Organization != null)
                    {
                        wo.OrganizationId = workOrder.Organization.OrganizationId;
                        wo.OrganizationDesc = (string.IsNullOrEmpty(workOrder.Organization.Description)) ? workOrder.Organization.Name : workOrder.Organization.Description;
                    }
                    if (workOrder.Patient != null)
                    {
                        wo.IdentityCardId = workOrder.Patient.PatientId;
                        wo.FirstName = workOrder.Patient.FirstName;
                        wo.LastName = workOrder.Patient.LastName;
                        // Birthday is nullable and is converted only when present, so a missing
                        // birthday leaves wo.Birthday at its default.
                        if (workOrder.Patient.Birthday != null)
                        {
                            wo.Birthday = workOrder.Patient.Birthday.Value.ToLocalTime();
                        }
                        wo.GenderType = workOrder.Patient.GenderType;
                    }
                    wo.DoctorId = workOrder.DoctorId;
                    // Each package copies wo.OrganizationId and wo.Id, so the organization block
                    // above must run first, or the packages get no organization id.
                    foreach (var pkg in workOrder.DiagnosisPackages)
                    {
                        Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.ExamPackage package = new Interfaces.Data.ExamPackage()
                        {
                            Description = (string.IsNullOrEmpty(pkg.Description)) ? pkg.Name : pkg.Description,
                            Id = pkg.Id,
                            OrganizationId = wo.OrganizationId,
                            WorkOrderId = wo.Id
                        };
                        // Each item's PackageId comes from the package built just above, so items
                        // stay linked to their parent package.
                        foreach (var item in pkg.DiagnosisItems)
                        {
                            package.AddExamItem(new Interfaces.Data.ExamItem()
                            {
                                Description = (string.IsNullOrEmpty(item.Description)) ? item.Name : item.Description,
                                Id = item.Id,
                                PackageId = package.Id
                            });
                        }
                        wo.AddPackage(package);
                    }
                    // Medical history CreateTime is copied as received and, unlike the other times
                    // in this method, is not converted to local time.
                    foreach (var medical in workOrder.MedicalHistories)
                    {
                        wo.AddMedicalHistory(new Interfaces.Data.MedicalHistory()
                        {
                            Id = medical.Id,
                            CreateTime = medical.CreateTime,
                            Description = medical.MedicalHistory
                        });
                    }
                    workOrders.Add(wo);
                }

                // The server's last-update time is converted to local time before it is returned
                // alongside the mapped list.
                return new WorkOrdersResult(workOrders, result.LastUpdateDateTime.ToLocalTime());
            }
            throw new InvalidOperationException("get work orders fail.");

        }

        /// <summary>
        /// Builds a patient message and one history message per entry, all tagged with
        /// identityCardId. It sends a create request marked WorkOrderSource.User under _accountId.
        /// </summary>
        public async Task<Interfaces.Data.WorkOrder> CreateWorkOrderAsync(string organizationId, string terminalId, string docterId, System.Collections.Generic.IEnumerable<string> packageIds, System.DateTime appointmentTime, string identityCardId, string firstName, string lastName, GenderType genderType, System.DateTime birthday, System.Collections.Generic.IEnumerable<Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.MedicalHistory> medicalHistories)
        {

            WorkOrderPatientMessage workOrderPatientMessage = new WorkOrderPatientMessage(identityCardId, firstName, lastName, genderType, birthday);
            List<WorkOrderPatientMedicalHistoryMessage> workOrderPatientMedicalHistoryMessages = new List<WorkOrderPatientMedicalHistoryMessage>();

            // A null medicalHistories still sends an empty list rather than null.
            if (medicalHistories != null)
            {
                foreach (var h in medicalHistories)
                {
                    workOrderPatientMedicalHistoryMessages.Add(new WorkOrderPatientMedicalHistoryMessage(h.Id, identityCardId, h.Description, h.CreateTime));
                }
            }
            CreateWorkOrderRequest request = new CreateWorkOrderRequest(organizationId, terminalId, docterId, appointmentTime, packageIds,
                                                                            workOrderPatientMessage, WorkOrderSource.User, _accountId, workOrderPatientMedicalHistoryMessages);
            var result = CreateWorkOrderSuccess.Convert(await _clientLeaf.SendAsync(request, 10000));
            if (result != null)
            {
                // Only the id, number, appointment time and creation time are filled from the
                // reply, and the times are kept exactly as the server sent them.
                return new Interfaces.Data.WorkOrder()
                {
                    Id = result.WorkOrderId,
                    Number = result.Number,
                    AppointmentTime = result.AppointmentTime,
                    CreateTime = result.CreateTime
                };
            }
            throw new InvalidOperationException("CreateWorkOrder fail.");
        }

        /// <summary>
        /// Any reply whose converted result is not CCR.OK raises an exception, so the method
        /// completes only on a confirmed OK.
        /// </summary>
        public async Task DeleteWorkOrderAsync(string workOrderId)
        {
            ResultMessage result = ResultMessage.Convert(await _clientLeaf.SendAsync(new RemoveWorkOrderRequest(workOrderId), 10000));
            if (CCR.OK != result)
            {
                throw new InvalidOperationException("DeleteWorkOrder");
            }
        }

        /// <summary>
        /// Builds the same patient and history messages as CreateWorkOrderAsync, but sends a modify
        /// request with no source or account. The reply is first checked for three specific failure
        /// codes, then for a success message.
        /// </summary>
        public async Task UpdateWorkOrderAsync(string workOrderId, string terminalId, string docterId, System.Collections.Generic.IEnumerable<string> packageIds, System.DateTime appointmentTime, string identityCardId, string firstName, string lastName, GenderType genderType, System.DateTime birthday, System.Collections.Generic.IEnumerable<Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.MedicalHistory> medicalHistories)
        {

            WorkOrderPatientMessage workOrderPatientMessage = new WorkOrderPatientMessage(identityCardId, firstName, lastName, genderType, birthday);
            List<WorkOrderPatientMedicalHistoryMessage> workOrderPatientMedicalHistoryMessages = new List<WorkOrderPatientMedicalHistoryMessage>();

            if (medicalHistories != null)
            {
                foreach (var h in medicalHistories)
                {
                    workOrderPatientMedicalHistoryMessages.Add(new WorkOrderPatientMedicalHistoryMessage(h.Id, identityCardId, h.Description, h.CreateTime));
                }
            }
            ModifyWorkOrderRequest request = new ModifyWorkOrderRequest(workOrderId, terminalId, docterId, appointmentTime, packageIds, workOrderPatientMessage, workOrderPatientMedicalHistoryMessages);
            // The raw reply is kept so it can be read twice: as a ResultMessage for the named
            // failure codes, and as a ModifyWorkOrderSuccess.
            var message = await _clientLeaf.SendAsync(request, 10000);
            var result = ResultMessage.Convert(message);
            if (result == CCR.WorkOrderIsNotInReadyState)
            {
                // Each named failure code is rethrown with the code's name as the message, so
                // callers can tell these cases apart by text.
                throw new InvalidOperationException("WorkOrderIsNotInReadyState");
            }
            else if (result == CCR.OutOfWorkOrderNumber)
            {
                throw new InvalidOperationException("OutOfWorkOrderNumber");
            }
            else if (result == CCR.TerminalAlreadyDeleted)
            {
                throw new InvalidOperationException("TerminalAlreadyDeleted");
            }
            else if (null == ModifyWorkOrderSuccess.Convert(message))
            {
                // Any other reply that does not convert to ModifyWorkOrderSuccess ends here with a
                // generic failure.
                throw new InvalidOperationException("UpdateWorkOrderFail");
            }
        }

        /// <summary>
        /// Loads the diagnosis packages for one organization and maps each one, with its items,
        /// into ExamPackage objects.
        /// </summary>
        public async Task<System.Collections.Generic.IEnumerable<Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.ExamPackage>> GetAvailableExamPackagesAsync(string organizationId)
        {
            LoadDiagnosisPackagesRequest loadRequest = new LoadDiagnosisPackagesRequest(organizationId, 0, 0, "");
            var result = LoadDiagnosisPackagesSuccess.Convert(await _clientLeaf.SendAsync(loadRequest, 10000));
            if (result != null)
            {
                List<Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.ExamPackage> packages = new List<Interfaces.Data.ExamPackage>();
                foreach (var pkg in result.DiagnosisPackages)
                {
                    // OrganizationId comes from the package itself here, not from a work order as
                    // in GetWorkOrdersAsync.
                    Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.ExamPackage package = new Interfaces.Data.ExamPackage()
                    {
                        Id = pkg.Id,
                        Description = (string.IsNullOrEmpty(pkg.Description)) ? pkg.Name : pkg.Description,
                        OrganizationId = pkg.OrganizationId
                    };
                    foreach (var item in pkg.DiagnosisItems)
                    {
                        // These items are added without a PackageId, unlike the items built in
                        // GetWorkOrdersAsync.
                        Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.ExamItem examItem = new Interfaces.Data.ExamItem()
                        {
                            Id = item.Id,
                            Description = (string.IsNullOrEmpty(item.Description)) ? item.Name : item.Description
                        };
                        package.AddExamItem(examItem);
                    }
                    packages.Add(package);
                }
                return packages;
            }
            throw new InvalidOperationException("Get Diagnosis Package By Organization Id fail.");
        }


        /// <summary>
        /// Maps each entry of the reply's DiagnosisDoctors into a LocalUserAddress holding its id,
        /// display name and first and last names.
        /// </summary>
        public async Task<System.Collections.Generic.IEnumerable<LocalUserAddress>> GetAvailableDoctors(string organizationId)
        {
            GetUsersByOrganizationRequest request = new GetUsersByOrganizationRequest(organizationId);

            var result = GetUsersByOrganizationSuccess.Convert(await _clientLeaf.SendAsync(request, 10000));

            if (result != null)
            {
                List<LocalUserAddress> addresses = new List<LocalUserAddress>();
                foreach (var doc in result.DiagnosisDoctors)
                {
                    LocalUserAddress address = new LocalUserAddress()
                    {
                        Id = doc.Id,
                        Name = doc.Name,
                        FirstName = doc.FirstName,
                        LastName = doc.LastName
                    };
                    addresses.Add(address);
                }
                return addresses;
            }
            throw new InvalidOperationException("Get doctors by organization id fail.");
        }

        /// <summary>
        /// Holds nothing to release, and the ClientLeaf passed to Initialize is not disposed here.
        /// </summary>
        public void Dispose()
        {
          
        }
    }

    /// <summary>
    /// Pairs a page of mapped work orders with the server's last-update time. Both are set only in
    /// the constructor, and GetWorkOrdersAsync supplies the time already converted to local time.
    /// </summary>
    public class WorkOrdersResult
    {
        public IEnumerable<Interfaces.Data.WorkOrder> WorkOrders { get; }
        public DateTime LastUpdateDateTime { get; }

        public WorkOrdersResult(IEnumerable<Interfaces.Data.WorkOrder> workOrders, DateTime lastUpdateDateTime)
        {
            this.WorkOrders = workOrders;
            this.LastUpdateDateTime = lastUpdateDateTime;
        }
    }
}
