// Stands in for the back office database behind the web API: everything the server knows, held
// in memory and loaded at start from seed.json (a section per app: "SM" here, "SFDC" beside it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebApi
{
    public sealed partial class Store
    {
        /// <summary>
        /// Seed strings of the form "@N" or "@N HH:mm" are dates N days from the server's start date
        /// (e.g. "@-1 12:05" is yesterday at 12:05), so the seed never goes stale.
        /// </summary>
        private static readonly Regex DayOffset = new Regex(@"^@([+-]?\d+)(?:\s+(\d{1,2}):(\d{2}))?$");

        private Store(DateTime today)
        {
            Today = today;
        }

        /// <summary>Every request runs under this lock.</summary>
        public object Gate { get; } = new object();

        /// <summary>The start date the seed's day offsets count from.</summary>
        public DateTime Today { get; }

        /// <summary>The credential the apps send on calls made before anyone logs in.</summary>
        public WebCredential WebCredential { get; private set; }

        public List<Company> Companies { get; private set; }

        public SmStore Sm { get; private set; }

        public static string DefaultSeedPath => Path.Combine(AppContext.BaseDirectory, "seed.json");

        public static Store Load(string seedPath = null, DateTime? today = null)
        {
            var path = seedPath ?? DefaultSeedPath;
            JObject seed;
            using (var reader = new JsonTextReader(File.OpenText(path)) { DateParseHandling = DateParseHandling.None })
                seed = JObject.Load(reader);

            var store = new Store((today ?? DateTime.Today).Date);
            store.ResolveDates(seed);
            store.WebCredential = seed["WebCredential"].ToObject<WebCredential>();
            store.Companies = seed["Companies"].ToObject<List<Company>>();
            store.Sm = SmStore.Load((JObject)seed["SM"] ?? new JObject(), store);
            store.LoadOtherApps(seed);
            return store;
        }

        /// <summary>The sections of the other apps (SFDC) are read here by their own file.</summary>
        partial void LoadOtherApps(JObject seed);

        public Company Company(int number) => Companies.FirstOrDefault(c => c.Number == number);

        private void ResolveDates(JContainer token)
        {
            foreach (var value in token.DescendantsAndSelf().OfType<JValue>().Where(v => v.Type == JTokenType.String).ToList())
            {
                var match = DayOffset.Match((string)value.Value);
                if (!match.Success)
                    continue;
                var date = Today.AddDays(int.Parse(match.Groups[1].Value));
                if (match.Groups[2].Success)
                    date = date.AddHours(int.Parse(match.Groups[2].Value)).AddMinutes(int.Parse(match.Groups[3].Value));
                value.Value = DateTime.SpecifyKind(date, DateTimeKind.Unspecified);
            }
        }
    }

    public sealed class WebCredential
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }

    public sealed class Company
    {
        public int Number { get; set; }
        public string Name { get; set; }
    }
}
