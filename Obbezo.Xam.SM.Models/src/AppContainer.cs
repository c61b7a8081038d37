/*
 * Holds one shared Autofac container that any code can read or replace.
 */
using Autofac;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Models
{
    public static class AppContainer
    {
        public static IContainer Container { get; set; }
    }
}
