/*
 * Checks two arithmetic functions and a generic number helper. Each function runs through one
 * shared helper that returns its success flag together with its output text. The cases cover sign,
 * truncation, a wrong argument count, non-numeric input and a zero divisor.
 */
using System.Collections.Generic;
using TELRIVIA.MLV5;
using TELRIVIA.MLV5.Functions;
using Xunit;

namespace MLPreviewComponent.Tests
{
    public class FunctionsTests
    {
        /// <summary>
        /// Copies the arguments into a new list for Run and pairs the flag with the out text, so
        /// one Assert.Equal checks both; every failing case expects that text to be empty.
        /// </summary>
        private static (bool, string) Run(IMLFunction function, params string[] arguments)
        {
            bool result = function.Run(new List<string>(arguments), out string output);
            return (result, output);
        }

        [Fact]
        public void ModKeepsTheSignOfTheDividendAndFailsOnZero()
        {
            // -7 mod 3 gives -1, not 2: the remainder takes the dividend's sign, as C#'s %
            // operator does.
            Assert.Equal((true, "-1"), Run(new Mod(), "-7", "3"));
            Assert.Equal((false, ""), Run(new Mod(), "7", "0"));
            Assert.Equal((false, ""), Run(new Mod(), "7"));
            Assert.Equal((false, ""), Run(new Mod(), "x", "3"));
        }

        [Fact]
        public void RoundDownTruncatesTowardZero()
        {
            Assert.Equal((true, "-3"), Run(new RoundDown(), "-3.7", "0"));
            Assert.Equal((true, "3"), Run(new RoundDown(), "3.7", "0"));
            Assert.Equal((false, ""), Run(new RoundDown(), "3.7", "0", "2"));
        }
    }

    public class LibNumberTests
    {
        [Fact]
        public void SmallLargeAndWithinUseInclusiveBounds()
        {
            Assert.Equal(2, LibNumber<int>.GetSmall(2, 5));
            Assert.Equal(5, LibNumber<int>.GetLarge(2, 5));
            Assert.True(LibNumber<int>.IsWithin(5, 2, 5));
            // With the bounds passed in reverse order (5, 2), 3 counts as outside, so IsWithin
            // does not swap its bounds.
            Assert.False(LibNumber<int>.IsWithin(3, 5, 2));
        }
    }
}
