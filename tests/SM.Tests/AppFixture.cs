using System;
using Autofac;
using Obbezo.Xam.SM;
using Obbezo.Xam.SM.Dependency;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SM.Tests
{
    /// <summary>
    /// One started app for all tests: its container, its local database (a new file) and its
    /// resources, which the pages and the case menu read. The coordinators keep the repository
    /// they first get, so the app is built once.
    /// </summary>
    public class AppFixture
    {
        public App App { get; }

        public ILocalRepository Repo => AppContainer.Container.Resolve<ILocalRepository>();

        public AppFixture()
        {
            TestPlatform.Init();
            TestPlatform.NewDatabase();
            DependencyService.Register<IVersionNo, TestVersionNo>();
            App = new App();
        }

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

        public class TestVersionNo : IVersionNo
        {
            public string Version => "1.0";
            public bool UpdateAvailable { get; set; }
            public Uri UpdateLink { get; set; }
            public string UpdateVersion { get; set; }
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
