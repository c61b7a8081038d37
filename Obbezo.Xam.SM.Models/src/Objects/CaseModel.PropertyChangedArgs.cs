/*
 * Holds one cached PropertyChangedEventArgs per CaseModel property, built by the nested static
 * class's type initializer the first time any of its fields is read. CaseModel can then pass the
 * same instance each time it notifies a change instead of allocating new args. Every name comes
 * from nameof, so it always matches the property's compiled name, and removing a property without
 * also removing its entry here fails the build. The class is private, so only CaseModel's own code
 * can reach these instances.
 */
using System.ComponentModel;

namespace Obbezo.Xam.SM.Models.Objects
{
    public partial class CaseModel
    {
        /// <summary>
        /// One shared event-args instance per property, so raising PropertyChanged allocates
        /// nothing.
        /// </summary>
        private static class propChangedArgs
        {
            /// <summary>
            /// Entries are ordered by ordinal comparison of the property name, not by meaning; keep
            /// that order when adding one so a missing entry is easy to spot. A duplicate field
            /// name would not compile, but two differently named fields pointing at the same
            /// property would, so check the nameof target too. Because PropertyChangedEventArgs
            /// exposes PropertyName read-only and these fields are readonly, one instance can be
            /// shared by every CaseModel object without one sender changing what another's
            /// listeners receive.
            /// </summary>
            internal static readonly PropertyChangedEventArgs AllNotes = new PropertyChangedEventArgs(nameof(CaseModel.AllNotes));
            /// <summary>
            /// AnalysisCodes and AnalysisCodesBlobbed have separate entries, and each args instance
            /// carries exactly one PropertyName. Code that changes one of them and wants listeners
            /// of the other to refresh has to raise both.
            /// </summary>
            internal static readonly PropertyChangedEventArgs AnalysisCodes = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisCodes));
            internal static readonly PropertyChangedEventArgs AnalysisCodesBlobbed = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisCodesBlobbed));
            /// <summary>
            /// The twenty AnalysisField entries run 1, 10 to 19, 2, 20, then 3 to 9, because the
            /// sort is by text. "AnalysisField10" comes before "AnalysisField2" since the character
            /// '1' precedes '2'. A new AnalysisField21 would go after AnalysisField20 and before
            /// AnalysisField3.
            /// </summary>
            internal static readonly PropertyChangedEventArgs AnalysisField1 = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisField1));
            internal static readonly PropertyChangedEventArgs AnalysisField10 = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisField10));
            internal static readonly PropertyChangedEventArgs AnalysisField11 = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisField11));
            internal static readonly PropertyChangedEventArgs AnalysisField12 = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisField12));
            internal static readonly PropertyChangedEventArgs AnalysisField13 = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisField13));
            internal static readonly PropertyChangedEventArgs AnalysisField14 = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisField14));
            internal static readonly PropertyChangedEventArgs AnalysisField15 = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisField15));
            internal static readonly PropertyChangedEventArgs AnalysisField16 = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisField16));
            internal static readonly PropertyChangedEventArgs AnalysisField17 = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisField17));
            internal static readonly PropertyChangedEventArgs AnalysisField18 = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisField18));
            internal static readonly PropertyChangedEventArgs AnalysisField19 = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisField19));
            internal static readonly PropertyChangedEventArgs AnalysisField2 = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisField2));
            internal static readonly PropertyChangedEventArgs AnalysisField20 = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisField20));
            internal static readonly PropertyChangedEventArgs AnalysisField3 = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisField3));
            internal static readonly PropertyChangedEventArgs AnalysisField4 = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisField4));
            internal static readonly PropertyChangedEventArgs AnalysisField5 = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisField5));
            internal static readonly PropertyChangedEventArgs AnalysisField6 = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisField6));
            internal static readonly PropertyChangedEventArgs AnalysisField7 = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisField7));
            internal static readonly PropertyChangedEventArgs AnalysisField8 = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisField8));
            internal static readonly PropertyChangedEventArgs AnalysisField9 = new PropertyChangedEventArgs(nameof(CaseModel.AnalysisField9));
            /// <summary>
            /// Several properties come as an object paired with its ID: this one, CaseType,
            /// ExternalTeam, InternalTeam and Priority. Each half has its own args, and raising one
            /// names only that property, so listeners of the other half hear nothing unless its
            /// args are raised as well.
            /// </summary>
            internal static readonly PropertyChangedEventArgs AssignedToSageUser = new PropertyChangedEventArgs(nameof(CaseModel.AssignedToSageUser));
            internal static readonly PropertyChangedEventArgs AssignedToSageUserID = new PropertyChangedEventArgs(nameof(CaseModel.AssignedToSageUserID));
            internal static readonly PropertyChangedEventArgs Attachments = new PropertyChangedEventArgs(nameof(CaseModel.Attachments));
            /// <summary>
            /// CRMCompany and CRMPerson sit before CallDate because ordinal comparison puts
            /// upper-case 'R' (0x52) ahead of lower-case 'a' (0x61). The same rule puts
            /// SLCustomerAccountID before ShortLocationString, and the ObbezoCRM entries before
            /// ObbezoContractID.
            /// </summary>
            internal static readonly PropertyChangedEventArgs CRMCompany = new PropertyChangedEventArgs(nameof(CaseModel.CRMCompany));
            internal static readonly PropertyChangedEventArgs CRMPerson = new PropertyChangedEventArgs(nameof(CaseModel.CRMPerson));
            internal static readonly PropertyChangedEventArgs CallDate = new PropertyChangedEventArgs(nameof(CaseModel.CallDate));
            internal static readonly PropertyChangedEventArgs CaseNotesRead = new PropertyChangedEventArgs(nameof(CaseModel.CaseNotesRead));
            internal static readonly PropertyChangedEventArgs CaseNumber = new PropertyChangedEventArgs(nameof(CaseModel.CaseNumber));
            internal static readonly PropertyChangedEventArgs CaseType = new PropertyChangedEventArgs(nameof(CaseModel.CaseType));
            internal static readonly PropertyChangedEventArgs CaseTypeID = new PropertyChangedEventArgs(nameof(CaseModel.CaseTypeID));
            internal static readonly PropertyChangedEventArgs ContactEmail = new PropertyChangedEventArgs(nameof(CaseModel.ContactEmail));
            internal static readonly PropertyChangedEventArgs ContactName = new PropertyChangedEventArgs(nameof(CaseModel.ContactName));
            internal static readonly PropertyChangedEventArgs ContactPhoneNumber = new PropertyChangedEventArgs(nameof(CaseModel.ContactPhoneNumber));
            internal static readonly PropertyChangedEventArgs CustomerEmailAddress = new PropertyChangedEventArgs(nameof(CaseModel.CustomerEmailAddress));
            internal static readonly PropertyChangedEventArgs CustomerNote = new PropertyChangedEventArgs(nameof(CaseModel.CustomerNote));
            internal static readonly PropertyChangedEventArgs CustomerOrderNumber = new PropertyChangedEventArgs(nameof(CaseModel.CustomerOrderNumber));
            internal static readonly PropertyChangedEventArgs Description = new PropertyChangedEventArgs(nameof(CaseModel.Description));
            internal static readonly PropertyChangedEventArgs EndUserCompany = new PropertyChangedEventArgs(nameof(CaseModel.EndUserCompany));
            internal static readonly PropertyChangedEventArgs EndUserPerson = new PropertyChangedEventArgs(nameof(CaseModel.EndUserPerson));
            /// <summary>
            /// EquipNotes comes before EquipmentInfo because, after the shared "Equip", upper-case
            /// 'N' sorts ahead of lower-case 'm'.
            /// </summary>
            internal static readonly PropertyChangedEventArgs EquipNotes = new PropertyChangedEventArgs(nameof(CaseModel.EquipNotes));
            internal static readonly PropertyChangedEventArgs EquipNotesBlobbed = new PropertyChangedEventArgs(nameof(CaseModel.EquipNotesBlobbed));
            internal static readonly PropertyChangedEventArgs EquipmentInfo = new PropertyChangedEventArgs(nameof(CaseModel.EquipmentInfo));
            internal static readonly PropertyChangedEventArgs Equipments = new PropertyChangedEventArgs(nameof(CaseModel.Equipments));
            internal static readonly PropertyChangedEventArgs ExternalTeam = new PropertyChangedEventArgs(nameof(CaseModel.ExternalTeam));
            internal static readonly PropertyChangedEventArgs ExternalTeamID = new PropertyChangedEventArgs(nameof(CaseModel.ExternalTeamID));
            internal static readonly PropertyChangedEventArgs FaultCode = new PropertyChangedEventArgs(nameof(CaseModel.FaultCode));
            internal static readonly PropertyChangedEventArgs InternalTeam = new PropertyChangedEventArgs(nameof(CaseModel.InternalTeam));
            internal static readonly PropertyChangedEventArgs InternalTeamID = new PropertyChangedEventArgs(nameof(CaseModel.InternalTeamID));
            internal static readonly PropertyChangedEventArgs LastTrackingDateTime = new PropertyChangedEventArgs(nameof(CaseModel.LastTrackingDateTime));
            internal static readonly PropertyChangedEventArgs LastTrackingStatus = new PropertyChangedEventArgs(nameof(CaseModel.LastTrackingStatus));
            /// <summary>
            /// The Location entries cover the address parts one by one, with LocationString and
            /// ShortLocationString as separate entries. If either of those two is built from the
            /// address parts, CaseModel must raise its args as well whenever an address part
            /// changes.
            /// </summary>
            internal static readonly PropertyChangedEventArgs LocationAddressLine1 = new PropertyChangedEventArgs(nameof(CaseModel.LocationAddressLine1));
            internal static readonly PropertyChangedEventArgs LocationAddressLine2 = new PropertyChangedEventArgs(nameof(CaseModel.LocationAddressLine2));
            internal static readonly PropertyChangedEventArgs LocationAddressLine3 = new PropertyChangedEventArgs(nameof(CaseModel.LocationAddressLine3));
            internal static readonly PropertyChangedEventArgs LocationAddressLine4 = new PropertyChangedEventArgs(nameof(CaseModel.LocationAddressLine4));
            internal static readonly PropertyChangedEventArgs LocationCity = new PropertyChangedEventArgs(nameof(CaseModel.LocationCity));
            internal static readonly PropertyChangedEventArgs LocationCounty = new PropertyChangedEventArgs(nameof(CaseModel.LocationCounty));
            internal static readonly PropertyChangedEventArgs LocationDescription = new PropertyChangedEventArgs(nameof(CaseModel.LocationDescription));
            internal static readonly PropertyChangedEventArgs LocationNote = new PropertyChangedEventArgs(nameof(CaseModel.LocationNote));
            internal static readonly PropertyChangedEventArgs LocationPostCode = new PropertyChangedEventArgs(nameof(CaseModel.LocationPostCode));
            internal static readonly PropertyChangedEventArgs LocationPostalName = new PropertyChangedEventArgs(nameof(CaseModel.LocationPostalName));
            internal static readonly PropertyChangedEventArgs LocationString = new PropertyChangedEventArgs(nameof(CaseModel.LocationString));
            internal static readonly PropertyChangedEventArgs ObbezoCRMCompanyID = new PropertyChangedEventArgs(nameof(CaseModel.ObbezoCRMCompanyID));
            internal static readonly PropertyChangedEventArgs ObbezoCRMEndUserCompanyID = new PropertyChangedEventArgs(nameof(CaseModel.ObbezoCRMEndUserCompanyID));
            internal static readonly PropertyChangedEventArgs ObbezoCRMEndUserPersonID = new PropertyChangedEventArgs(nameof(CaseModel.ObbezoCRMEndUserPersonID));
            internal static readonly PropertyChangedEventArgs ObbezoCRMPersonID = new PropertyChangedEventArgs(nameof(CaseModel.ObbezoCRMPersonID));
            internal static readonly PropertyChangedEventArgs ObbezoContractID = new PropertyChangedEventArgs(nameof(CaseModel.ObbezoContractID));
            internal static readonly PropertyChangedEventArgs ObbezoContractLineID = new PropertyChangedEventArgs(nameof(CaseModel.ObbezoContractLineID));
            internal static readonly PropertyChangedEventArgs Priority = new PropertyChangedEventArgs(nameof(CaseModel.Priority));
            internal static readonly PropertyChangedEventArgs PriorityID = new PropertyChangedEventArgs(nameof(CaseModel.PriorityID));
            internal static readonly PropertyChangedEventArgs SLCustomerAccountID = new PropertyChangedEventArgs(nameof(CaseModel.SLCustomerAccountID));
            internal static readonly PropertyChangedEventArgs ShortLocationString = new PropertyChangedEventArgs(nameof(CaseModel.ShortLocationString));
            internal static readonly PropertyChangedEventArgs SiJcJobID = new PropertyChangedEventArgs(nameof(CaseModel.SiJcJobID));
            /// <summary>
            /// This name ends in "Id", unlike the "ID" of its neighbours, and nameof copies the
            /// property's spelling exactly. A listener that compares PropertyName with the text
            /// "SiSMCaseID" using == would never match, because that comparison is case-sensitive.
            /// </summary>
            internal static readonly PropertyChangedEventArgs SiSMCaseId = new PropertyChangedEventArgs(nameof(CaseModel.SiSMCaseId));
            internal static readonly PropertyChangedEventArgs SiSMDocumentStatusID = new PropertyChangedEventArgs(nameof(CaseModel.SiSMDocumentStatusID));
            internal static readonly PropertyChangedEventArgs SiSMDocumentStatusName = new PropertyChangedEventArgs(nameof(CaseModel.SiSMDocumentStatusName));
            internal static readonly PropertyChangedEventArgs SiSMDocumentSubStatusID = new PropertyChangedEventArgs(nameof(CaseModel.SiSMDocumentSubStatusID));
            internal static readonly PropertyChangedEventArgs SiSMDocumentSubStatusName = new PropertyChangedEventArgs(nameof(CaseModel.SiSMDocumentSubStatusName));
            internal static readonly PropertyChangedEventArgs Solution = new PropertyChangedEventArgs(nameof(CaseModel.Solution));
            internal static readonly PropertyChangedEventArgs SubLocation = new PropertyChangedEventArgs(nameof(CaseModel.SubLocation));
            internal static readonly PropertyChangedEventArgs Summary = new PropertyChangedEventArgs(nameof(CaseModel.Summary));
            /// <summary>
            /// Last entry; a property whose name sorts after TrackingNotes goes below it. A
            /// property with no entry here can still be notified with newly created args, but it
            /// then allocates on every change instead of reusing a cached instance.
            /// </summary>
            internal static readonly PropertyChangedEventArgs TrackingNotes = new PropertyChangedEventArgs(nameof(CaseModel.TrackingNotes));
        }
    }
}
