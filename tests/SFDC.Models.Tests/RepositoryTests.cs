/*
 * Checks WHM_SQLLiteRepository transactions on a fresh database. Rows from Insert and InsertAll
 * are counted inside an open transaction and gone after CancelTransaction. A row from a committed
 * transaction can still be read afterwards.
 */
using System.Threading.Tasks;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Xunit;

namespace SFDC.Models.Tests
{
    public class RepositoryTests
    {
        [Fact]
        public async Task Cancelled_transaction_rolls_back_and_committed_one_stays()
        {
            var repo = TestDatabase.NewRepository();

            repo.BeginTransaction();
            await repo.Insert(new Barcode { Value = "A" });
            await repo.InsertAll(new[] { new Barcode { Value = "B" } });
            Assert.Equal(2, await repo.QueryCount<Barcode>());
            repo.CancelTransaction();
            Assert.Equal(0, await repo.QueryCount<Barcode>());

            repo.BeginTransaction();
            await repo.Insert(new Barcode { Value = "C" });
            repo.CommitTransaction();
            Assert.Equal("C", (await repo.SingleOrDefault<Barcode>(b => b.Value == "C")).Value);
        }
    }
}
