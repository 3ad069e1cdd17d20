/*
 * Four IMath implementations turn a step count and two bounds into a simulated value: a repeating
 * ramp, a ramp that climbs and then falls back, a random double and a random integer. Each Execute
 * reads the step count from buff[0] and the bounds from the first two parameters. On missing or
 * unparsable input it returns NullResult, except that the random classes return 0 when fewer than
 * two parameters are given. The two ramps depend only on the count. The two random classes each
 * draw from one static generator per class, shared by all its instances. Caption builds help text
 * from localized resources plus a sample call built from Name.
 */
using System;
using System.Linq;
using System.Text;
using Zenrolor.Maths;
using ICSharpCode.Core;
using System.Threading;

namespace Zenrolor.Math.Simulate
{
    /// <summary>
    /// 直线模拟
    /// 1,2,3,4,3,2,1...4,3,2,1...
    /// </summary>
    public class Straight : IMath
    {
        /// <summary>
        /// Never assigned, so it stays null; every rejected input returns it.
        /// </summary>
        object NullResult;

        #region IMath 成员

        public string Name
        {
            get { return "Simulate_Straight"; }
        }

        public string Caption
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Localized caption line, then the shared demo text, then a sample call such as
                // "\tSimulate_Straight(11,20)".
                sb.Append("\t").AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Simulate_Straight_Caption")));
                sb.AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Demo_Text")));
                sb.Append("\t").Append(this.Name).AppendLine("(11,20)");
                return sb.ToString();
            }
        }

        /// <summary>
        /// Maps the step count to a value that moves one step per count from begin to end, then
        /// restarts at begin: for (11,20), counts 1 to 10 give 11 to 20 and count 11 gives 11
        /// again.
        /// </summary>
        public object Execute(string[] parameters, object[] buff, string equipBrand)
        {
            if (buff.Length == 0)
            {
                return NullResult;
            }
            if (buff[0] == null)
            {
                return NullResult;
            }
            int count = 0;
            if (!int.TryParse(buff[0].ToString(), out count))
            {
                return NullResult;
            }
            if (parameters.Length < 2)
            {
                return NullResult;
            }
            int begin = 0, end = 0;
            if (!int.TryParse(parameters[0], out begin))
            {
                return NullResult;
            }
            if (!int.TryParse(parameters[1], out end))
            {
                return NullResult;
            }

            // Equal bounds return begin at once; this also keeps period at 2 or more below, so the
            // modulo never divides by zero.
            if (end == begin)
            {
                return begin;
            }

            // Moving begin one step away from end makes count 1 land on the original begin, and
            // makes period equal the number of values in one cycle.
            if (end > begin)
            {
                begin = begin - 1;
            }
            else 
            {
                begin = begin + 1;
            }
            int period = System.Math.Abs(end - begin);
            int times = count;
            // Only counts above period wrap, and counts of 0 or below pass through unchanged; a
            // remainder of 0 becomes period so the cycle ends on end: for (11,20), count 20 gives
            // 20 % 10 = 0, then 10, then 20.
            if (times > period)
            {
                times = times % period;
                if (times == 0)
                {
                    times = period;
                }
            }

            if (end > begin)
            {
                return begin + times;
            }
            // Descending case: for (20,11) begin becomes 21, so count 1 gives 20 and count 10
            // gives 11.
            return begin - times;
        }        
        #endregion
    }

    /// <summary>
    /// 折线模拟
    /// 1,2,3,4,5,6,7,6,5,4,3,2,...
    /// </summary>
    public class BrokenLine : IMath
    {
        object NullResult;

        #region IMath 成员

        public string Name
        {
            get { return "Simulate_BrokenLine"; }
        }

        public string Caption
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("\t").AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Simulate_BrokenLine_Caption")));
                sb.AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Demo_Text")));
                sb.Append("\t").Append(this.Name).AppendLine("(11,20)");
                return sb.ToString();
            }
        }

        /// <summary>
        /// Same inputs as Straight, but the value climbs from begin to end, steps back down, and
        /// repeats: for (1,7), counts 1 to 12 give 1 to 7 and then 6, 5, 4, 3, 2, and count 13
        /// gives 1.
        /// </summary>
        public object Execute(string[] parameters, object[] buff, string equipBrand)
        {
            if (buff.Length == 0)
            {
                return NullResult;
            }
            if (buff[0] == null)
            {
                return NullResult;
            }
            int count = 0;
            if (!int.TryParse(buff[0].ToString(), out count))
            {
                return NullResult;
            }
            if (parameters.Length < 2)
            {
                return NullResult;
            }
            int begin = 0, end = 0;
            if (!int.TryParse(parameters[0], out begin))
            {
                return NullResult;
            }
            if (!int.TryParse(parameters[1], out end))
            {
                return NullResult;
            }

            if (end == begin)
            {
                return begin;
            }
            if (end > begin)
            {
                begin = begin - 1;
            }
            else
            {
                begin = begin + 1;
            }
            // One cycle is the rising run plus the falling run, without repeating either endpoint:
            // for (1,7) begin becomes 0, so period is 7*2-2 = 12.
            int period = System.Math.Abs(end - begin) * 2-2;
            int times = count;
            if (times > period)
            {
                times = times % period;
                if (times == 0)
                {
                    times = period;
                }
            }

            if (end > begin)
            {
                // Overshoot past end is reflected back: for (1,7), count 9 gives 9, which folds to
                // 7-(9-7) = 5.
                times = begin + times;
                if (times > end)
                {
                    times = end - (times - end);
                }
            }
            else
            {
                // Descending mirror: a value that goes below end is folded back upward by the same
                // distance.
                times = begin - times;
                if (times < end)
                {
                    times = end + (end - times);
                }
            }

            return times;
        }

        #endregion
    }

    /// <summary>
    /// 随机数
    /// </summary>
    public class Random : IMath
    {
        object NullResult;

        #region IMath 成员

        public string Name
        {
            get { return "Simulate_Random"; }
        }

        public string Caption
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("\t").AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Simulate_Random_Caption")));
                sb.AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Demo_Text")));
                sb.Append("\t").Append(this.Name).AppendLine("(11,20)");
                return sb.ToString();
            }
        }

        /// <summary>
        /// Returns a uniform double between the bounds. buff[0] must still parse as an integer or
        /// NullResult is returned, and fewer than two parameters give 0 rather than NullResult.
        /// </summary>
        public object Execute(string[] parameters, object[] buff, string equipBrand)
        {
            if (buff.Length == 0)
            {
                return NullResult;
            }
            if (buff[0] == null)
            {
                return NullResult;
            }
            int count = 0;
            if (!int.TryParse(buff[0].ToString(), out count))
            {
                return NullResult;
            }
            if (parameters.Length < 2)
            {
                return 0;
            }
            double begin = 0, end = 0;
            if (!double.TryParse(parameters[0], out begin))
            {
                return NullResult;
            }
            if (!double.TryParse(parameters[1], out end))
            {
                return NullResult;
            }
            random.NextDouble();
            // NextDouble lies in [0,1), so the result is in [begin, end) when begin < end, and in
            // (end, begin] when the bounds are reversed; for (11,20), a draw of 0.5 gives 15.5.
            return random.NextDouble() * (end - begin) + begin;
        }

        #endregion

        /// <summary>
        /// One generator for the class, shared by all instances. It is seeded once from the low 32
        /// bits of the clock ticks plus the id of the thread that first initializes the class.
        /// </summary>
        private static System.Random random = new System.Random(((int)DateTime.Now.Ticks)+ Thread.CurrentThread.ManagedThreadId);
    }

    public class RandomInt : IMath
    {
        object NullResult;

        #region IMath 成员

        public string Name
        {
            get { return "Simulate_RandomInt"; }
        }

        public string Caption
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("\t").AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Simulate_RandomInt_Caption")));
                sb.AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Demo_Text")));
                sb.Append("\t").Append(this.Name).AppendLine("(11,20)");
                return sb.ToString();
            }
        }

        /// <summary>
        /// Integer variant with the same input checks; fewer than two parameters give 0.
        /// </summary>
        public object Execute(string[] parameters, object[] buff, string equipBrand)
        {
            if (buff.Length == 0)
            {
                return NullResult;
            }
            if (buff[0] == null)
            {
                return NullResult;
            }
            int count = 0;
            if (!int.TryParse(buff[0].ToString(), out count))
            {
                return NullResult;
            }
            if (parameters.Length < 2)
            {
                return 0;
            }
            int begin = 0, end = 0;
            if (!int.TryParse(parameters[0], out begin))
            {
                return NullResult;
            }
            if (!int.TryParse(parameters[1], out end))
            {
                return NullResult;
            }
            random.Next();
            int rt = 0;
            // Next excludes its upper bound, so (11,20) yields 11 to 19 and the reversed bounds
            // (20,11) yield the same range; equal bounds return begin without drawing.
            if (begin == end)
            {
                rt = begin;
            }
            else if (begin > end)
            {
                rt = random.Next(end, begin);
            }
            else
            {
                rt = random.Next(begin, end);
            }
            return rt;
        }

        #endregion

        /// <summary>
        /// A generator separate from the one in Random, seeded the same way.
        /// </summary>
        private static System.Random random = new System.Random(((int)DateTime.Now.Ticks) + Thread.CurrentThread.ManagedThreadId);
    }

    
}
