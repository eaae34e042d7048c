/*
 * Checks that AreEqual on UpConversion and DownConversion returns true for two instances built
 * with the same values and false once one field differs. A local Make function builds each fresh
 * copy, so the compared instances are distinct objects.
 */
using Keysight.IINA.CommFabric.Messages;
using Xunit;

namespace Keysight.IINA.CommFabric.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void UpConversionAreEqualTellsEqualFromDifferentSettings()
        {
            UpConversion Make() => new UpConversion { Id = "1", Path = "A", Frequency = 2e9, Level = -10, Rms = 3 };
            Assert.True(Make().AreEqual(Make()));
            var other = Make();
            other.Rms = 4;
            Assert.False(Make().AreEqual(other));
        }

        [Fact]
        public void DownConversionAreEqualTellsEqualFromDifferentSettings()
        {
            DownConversion Make() => new DownConversion { Id = "1", Path = "A", Frequency = 2e9, Level = -10, Papr = 8 };
            Assert.True(Make().AreEqual(Make()));
            var other = Make();
            // Make leaves Terminate at its default, so setting it true is the only difference.
            other.Terminate = true;
            Assert.False(Make().AreEqual(other));
        }
    }
}
