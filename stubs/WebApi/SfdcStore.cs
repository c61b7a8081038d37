// Stands in for the shop-floor data collection (SFDC) part of the back office database: the SFDC
// package's version and, per company, the server settings, the time and attendance locations and
// reasons, the stop reasons, the projects and their items, the employees with their PINs and tags,
// and who is clocked in. Loaded from the "SFDC" section of the seed. This server holds no licence
// key for any module: every licence answer it gives is a refusal.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace WebApi
{
    public sealed partial class Store
    {
        public SfdcStore Sfdc { get; private set; }

        partial void LoadOtherApps(JObject seed)
        {
            Sfdc = SfdcStore.Load((JObject)seed["SFDC"] ?? new JObject());
        }
    }

    public sealed class SfdcStore
    {
        /// <summary>The licence status this server reports for every module: no enable string is installed.</summary>
        public const string NoLicence = "NoKey";

        /// <summary>The installed SFDC package; an app is compatible when it has the same major version and is not newer.</summary>
        public SfdcVersion PackageVersion { get; set; }

        /// <summary>The credential the app sends once a user has logged in.</summary>
        public WebCredential ApiCredential { get; private set; }

        public List<SfdcCompanyData> Companies { get; private set; }

        internal static SfdcStore Load(JObject section)
        {
            return new SfdcStore
            {
                PackageVersion = section["PackageVersion"]?.ToObject<SfdcVersion>() ?? new SfdcVersion(),
                ApiCredential = section["ApiCredential"]?.ToObject<WebCredential>() ?? new WebCredential(),
                Companies = (section["CompanyData"] as JArray ?? new JArray()).OfType<JObject>().Select(SfdcCompanyData.Load).ToList()
            };
        }

        public SfdcCompanyData Company(int companyID) =>
            Companies.FirstOrDefault(c => c.CompanyID == companyID) ?? throw ApiError.NotFound($"Company {companyID} has no shop floor data.");

        /// <summary>
        /// Accepts an app of the package's major version that is not newer than the package;
        /// 409 otherwise.
        /// </summary>
        public object CheckVersion(int major, int interim, int hotfix)
        {
            var p = PackageVersion;
            var compatible = major == p.Major && (interim < p.Interim || interim == p.Interim && hotfix <= p.Hotfix);
            if (!compatible)
                throw new ApiError(409, $"App version {major}.{interim}.{hotfix} is not compatible with SFDC package {p}.", "System.InvalidOperationException");
            return p.ToString();
        }
    }

    public sealed class SfdcVersion
    {
        public int Major { get; set; }
        public int Interim { get; set; }
        public int Hotfix { get; set; }

        public override string ToString() => $"{Major}.{Interim}.{Hotfix}";
    }

    /// <summary>
    /// One company's shop floor data. Records are kept in the JSON shape of the app's models; fields
    /// whose names start with "_" are the server's own (an employee's "_PIN" as typed, with its
    /// leading zeros; a project item's "_JobID"; a clock-in's "_UserID" and "_End").
    /// </summary>
    public sealed partial class SfdcCompanyData
    {
        public int CompanyID { get; private set; }

        /// <summary>The settings the app keeps in its preferences (modules installed, modes, WAPTAURL...).</summary>
        public Dictionary<string, string> Settings { get; private set; }

        /// <summary>Clock-in locations, reasons for leaving and the reason given to an automatic clock-out, by ID.</summary>
        public Dictionary<string, string> Locations { get; private set; }
        public Dictionary<string, string> Reasons { get; private set; }
        public Dictionary<string, string> AutoClockOutReasons { get; private set; }

        public List<JObject> StopReasons { get; private set; }
        public List<JObject> Projects { get; private set; }
        public List<JObject> ProjectItems { get; private set; }
        public List<JObject> Employees { get; private set; }
        public List<JObject> ClockIns { get; private set; }

        /// <summary>Stock and the works orders' material lines and finished items (SfdcProduction.cs).</summary>
        public SfdcProduction Production { get; private set; }

        internal static SfdcCompanyData Load(JObject data)
        {
            List<JObject> Records(string key) => (data[key] as JArray ?? new JArray()).OfType<JObject>().ToList();
            Dictionary<string, string> Names(string key) => data[key]?.ToObject<Dictionary<string, string>>() ?? new Dictionary<string, string>();

            var company = new SfdcCompanyData
            {
                CompanyID = (int)data.Long("CompanyID"),
                Seed = data,
                Settings = Names("Settings"),
                Locations = Names("Locations"),
                Reasons = Names("Reasons"),
                AutoClockOutReasons = Names("AutoClockOutReasons"),
                StopReasons = Records("StopReasons"),
                Projects = Records("Projects"),
                ProjectItems = Records("ProjectItems"),
                Employees = Records("Employees"),
                ClockIns = Records("ClockIns")
            };
            company.LoadOperations(data);
            company.Production = SfdcProduction.Load(data, company.WorksOrders);
            return company;
        }

        /// <summary>The works orders, operations and what goes with them are read by their own file.</summary>
        partial void LoadOperations(JObject data);

        /// <summary>
        /// The company's settings with the licence status of both modules, which is always the
        /// refusal: whatever the seed says, no licence detail from here enables a module.
        /// </summary>
        public Dictionary<string, string> GetSettings()
        {
            var settings = new Dictionary<string, string>(Settings);
            settings["TALicenseDetails"] = SfdcStore.NoLicence;
            settings["SFDCLicenseDetails"] = SfdcStore.NoLicence;
            return settings;
        }

        /// <summary>
        /// The employee whose PIN (as typed, leading zeros included) or tag is given, with the
        /// per-user licence answers of the server: not licensed, no licence info, no expiry.
        /// </summary>
        public JObject GetEmployee(string pin)
        {
            if (string.IsNullOrWhiteSpace(pin))
                throw ApiError.Rule("PIN not recognised");
            var employee = Employees.FirstOrDefault(e => e.Str("_PIN") == pin)
                           ?? Employees.FirstOrDefault(e => string.Equals(e.Str("tag"), pin, StringComparison.OrdinalIgnoreCase))
                           ?? throw ApiError.Rule("PIN not recognised");

            var user = (JObject)employee.DeepClone();
            user["pin"] = long.Parse(employee.Str("_PIN"));
            user["sfal"] = "False";
            user["li"] = SfdcStore.NoLicence;
            user["le"] = DateTime.MinValue;
            user["tli"] = SfdcStore.NoLicence;
            user["tle"] = DateTime.MinValue;
            return user;
        }

        /// <summary>Who is on site now: every clock-in not yet ended, earliest first, with the employee's name.</summary>
        public JArray GetFireList()
        {
            return new JArray(ClockIns.Where(c => c.Date("_End") == null)
                .OrderBy(c => c.Date("sd"))
                .Select(c => new JObject
                {
                    ["ciid"] = c.Long("ciid"),
                    ["un"] = Employees.FirstOrDefault(e => e.Str("id") == c.Str("_UserID"))?.Str("fn") ?? "",
                    ["sd"] = c["sd"]
                }));
        }

        /// <summary>The projects not yet completed.</summary>
        public JArray GetProjects() =>
            new JArray(Projects.Where(p => !string.Equals(p.Str("s"), "Complete", StringComparison.OrdinalIgnoreCase)));

        /// <summary>The items of a project, each with the server's current time.</summary>
        public JArray GetProjectItems(long projectID)
        {
            if (!Projects.Any(p => p.Long("jid") == projectID))
                throw ApiError.NotFound($"Project {projectID} was not found.");
            return new JArray(ProjectItems.Where(i => i.Long("_JobID") == projectID).Select(i =>
            {
                var item = (JObject)i.DeepClone();
                item["ct"] = DateTime.Now;
                return item;
            }));
        }
    }
}
