using System;
using Autofac;
using Obbezo.Xam.SM;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Xunit;

namespace SM.Tests
{
    /// <summary>
    /// One started app for all tests of the collection, on the console platform without a server:
    /// its container, its local database (a new file) and its resources, which the pages and the
    /// case menu read.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        private readonly Session _session = Session.Start(withServer: false);

        public App App => _session.App;

        public ILocalRepository Repo => AppContainer.Container.Resolve<ILocalRepository>();

        /// <summary>
        /// Stores a setting as the data download would.
        /// </summary>
        public void SetSetting(AppSettings setting, string value)
        {
            var stored = Repo.SingleOrDefault<Obbezo.Xam.SM.Models.Objects.Infrastructure.Setting>(c => c.Key == setting.ToString());
            if (stored == null)
                Repo.Insert(new Obbezo.Xam.SM.Models.Objects.Infrastructure.Setting { Key = setting.ToString(), Value = value });
            else
            {
                stored.Value = value;
                Repo.Update(stored);
            }
            SMAppContext.Instance.ClearSettingsCache();
        }

        public void Dispose() => _session.Dispose();
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
