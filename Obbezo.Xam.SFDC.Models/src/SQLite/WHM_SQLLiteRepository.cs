/*
 * Gives the base repository its table set: UserLogin, Setting and Barcode tables are created on
 * the short-lived connection each time a repository instance is constructed.
 */
using Obbezo.Xam.SFDC.Models.Infrastructure;

namespace Obbezo.Xam.SFDC.Models.SQLite
{
    public class WHM_SQLLiteRepository  : SQLLiteRepository
    {
        public WHM_SQLLiteRepository() : base()
        {
            
        }
        protected override void GenerateTables()
        {
            dataContext.CreateTable<UserLogin>();
            dataContext.CreateTable<Setting>();
            dataContext.CreateTable<Barcode>();
        }
    }
}
