/*
 * Event data that carries the Id of the exam record that was finished.
 */
using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Remedical
{
    public class ExamRecordFinishedArgs : EventArgs
    {
        public string ExamRecordId { get; }

        public ExamRecordFinishedArgs(string examRecordId)
        {
            ExamRecordId = examRecordId;
        }
    }
}
