/*
 * Calls each simulation function as the host would, once for each count from fromCount to toCount
 * passed as a string in buff[0], and compares the results. Straight and BrokenLine must step by
 * one between the two bounds in either order. Random and RandomInt must stay within the bounds.
 */
using System.Linq;
using Xunit;
using Zenrolor.Math.Simulate;
using Zenrolor.Maths;

namespace Zenrolor.Math.Tests
{
    /// <summary>
    /// 模拟函数：按宿主的方式调用，buff[0] 为计数
    /// </summary>
    public class SimulateTests
    {
        private static object[] Run(IMath math, string parameters, int fromCount, int toCount)
        {
            // The range holds toCount - fromCount + 1 counts, so 1 to 11 gives eleven calls.
            return Enumerable.Range(fromCount, toCount - fromCount + 1)
                .Select(count => math.Execute(parameters.Split(','), new object[] { count.ToString() }, ""))
                .ToArray();
        }

        [Fact]
        public void Straight_RunsFromBeginToEndThenStartsAgain()
        {
            // The ten values from 11 to 20 fill counts 1 to 10, and count 11 starts again at the
            // first bound.
            Assert.Equal(new object[] { 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 11 }, Run(new Straight(), "11,20", 1, 11));
            Assert.Equal(new object[] { 20, 19, 18, 17, 16, 15, 14, 13, 12, 11, 20 }, Run(new Straight(), "20,11", 1, 11));
        }

        [Fact]
        public void BrokenLine_RisesThenFallsWithPeriod18()
        {
            // The values go up for 10 counts and down for 8 more, so count 19 equals count 1 with
            // a period of 18.
            Assert.Equal(new object[] { 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 19, 18, 17, 16, 15, 14, 13, 12, 11 }, Run(new BrokenLine(), "11,20", 1, 19));
            Assert.Equal(new object[] { 20, 19, 18, 17, 16, 15, 14, 13, 12, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20 }, Run(new BrokenLine(), "20,11", 1, 19));
        }

        [Fact]
        public void Random_StaysInRange_OneParameterGivesZero_NoNumberGivesNull()
        {
            // Random gives doubles from 11 up to but not including 20, while RandomInt includes
            // both bounds.
            Assert.All(Run(new Random(), "11,20", 1, 200), value => Assert.True((double)value >= 11 && (double)value < 20));
            Assert.Equal(0, Run(new Random(), "11", 1, 1)[0]);
            // Given only one parameter Random returns 0, and given a bound that is not a number it
            // returns null.
            Assert.Null(Run(new Random(), "x,20", 1, 1)[0]);
        }

        [Fact]
        public void RandomInt_StaysInRangeWhicheverBoundComesFirst()
        {
            Assert.All(Run(new RandomInt(), "11,20", 1, 200), value => Assert.InRange((int)value, 11, 20));
            Assert.All(Run(new RandomInt(), "20,11", 1, 200), value => Assert.InRange((int)value, 11, 20));
            Assert.Equal(15, Run(new RandomInt(), "15,15", 1, 1)[0]);
        }
    }
}
