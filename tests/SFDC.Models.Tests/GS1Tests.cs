/*
 * Tests GS1.Parse, which returns fields keyed by an object carrying the AI. Its second argument
 * chooses between throwing FormatException on malformed data and quietly stopping there.
 */
using System;
using System.Linq;
using Obbezo.Xam.SFDC.Models.Classes.GS1Parser;
using Xunit;

namespace SFDC.Models.Tests
{
    public class GS1Tests
    {
        private const string GS = "\u001D";

        [Fact]
        public void Variable_fields_end_at_a_separator_or_the_end_and_fixed_ones_by_length()
        {
            // "]d2" is the GS1 DataMatrix symbology prefix and is skipped. AI 17 is fixed at six
            // digits, so 21 can follow it without a separator. Fields 10 and 21 end at a
            // separator, and 30 ends at the end of the data.
            var fields = GS1.Parse("]d2" + "0109501101530003" + "10LOT-7" + GS + "17250131" + "21SN1" + GS + "3012", true)
                .ToDictionary(f => f.Key.AI, f => f.Value);

            Assert.Equal("09501101530003", fields["01"]);
            Assert.Equal("LOT-7", fields["10"]);
            Assert.Equal("250131", fields["17"]);
            Assert.Equal("SN1", fields["21"]);
            Assert.Equal("12", fields["30"]);
        }

        [Theory]
        [InlineData("HELLO")]                              // no application identifier
        [InlineData("01123")]                              // GTIN too short
        [InlineData("10ABCDEFGHIJKLMNOPQRSTU")]            // batch longer than 20
        [InlineData("30ABC")]                              // count is numeric
        public void Malformed_data_throws_or_stops(string data)
        {
            Assert.Throws<FormatException>(() => GS1.Parse(data, true));
            Assert.Empty(GS1.Parse(data, false));
        }

        [Fact]
        public void Without_throwing_the_fields_before_a_fault_are_kept()
        {
            // "ZZ" is not an AI, so parsing stops there and keeps 01 and 10.
            var fields = GS1.Parse("0109501101530003" + "10AB" + GS + "ZZ", false);

            Assert.Equal(new[] { "01", "10" }, fields.Keys.Select(k => k.AI));
        }
    }
}
