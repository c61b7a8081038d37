/*
 * Holds one application-wide Autofac container in a static property that any code may set or read.
 */
using Autofac;

namespace Obbezo.Xam.SFDC.Models
{
    public static class AppContainer
    {
        public static IContainer Container { get; set; }
    }
}
