// Stands in for the machines part of the back office database behind the SFDC Web API: the
// machine groups and their machines, and the machine groups each machine operation runs on.
// Loaded from the "MachineGroups" and "Machines" keys of a company in the seed's "SFDC" section.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace WebApi
{
    public sealed partial class SfdcCompanyData
    {
        private List<JObject> machineGroups;

        /// <summary>Machine groups; "_OperationIDs" are the machine operations that may run on the group's machines.</summary>
        public List<JObject> MachineGroups => machineGroups ??= SeedRecords("MachineGroups");

        /// <summary>
        /// Every machine (operation 0), or the machines of the groups the operation runs on; each
        /// with its group's reference and description, in reference order.
        /// </summary>
        public JArray GetMachines(long operationID)
        {
            var groups = MachineGroups.Where(g => operationID == 0 || g.Longs("_OperationIDs").Contains(operationID)).ToList();
            return new JArray(Machines
                .Select(m => (Machine: m, Group: groups.FirstOrDefault(g => g.Long("mgid") == m.Long("mgid"))))
                .Where(x => operationID == 0 || x.Group != null)
                .OrderBy(x => x.Machine.Str("r"))
                .Select(x =>
                {
                    var machine = (JObject)x.Machine.DeepClone();
                    machine["mgr"] = x.Group?.Str("r") ?? "";
                    machine["mgd"] = x.Group?.Str("d") ?? "";
                    return machine;
                }));
        }
    }
}
