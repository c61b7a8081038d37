using System;
using System.Collections.Generic;

namespace Obbezo.Xam.SM.Models.Objects.Case
{
    // Rows of the change-based download (UnitOfWork.LazyOnlineUpdate), whose tables this app's
    // repository does not create.

    /// <summary>
    /// Links a case to an address of the employee's.
    /// </summary>
    public class CaseAddressLink
    {
        public long CaseID { get; set; }
        public long AddressID { get; set; }
    }

    /// <summary>
    /// A judgement recorded on a case.
    /// </summary>
    public class CaseJudgement
    {
        public long CaseJudgementID { get; set; }
        public long CaseID { get; set; }
    }

    /// <summary>
    /// The cases changed since the last download.
    /// </summary>
    public class CaseUpdates
    {
        public List<CaseModel> Cases { get; set; } = new List<CaseModel>();
    }
}
