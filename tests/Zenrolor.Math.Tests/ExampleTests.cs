/*
 * Uses the example program as the host. Every loaded function must have a distinct caption with no
 * unexpanded resource name, a "示例：" example and a tab-led call line with its own name. Main must
 * exit with 1 for an unknown name.
 */
using System.IO;
using System.Linq;
using Xunit;
using Zenrolor.Math.Example;
using Zenrolor.Maths;

namespace Zenrolor.Math.Tests
{
    /// <summary>
    /// 示例程序作为宿主：加载函数、显示帮助文本、按名称运行
    /// </summary>
    public class ExampleTests
    {
        [Fact]
        public void EveryCaption_HoldsItsTextDemoAndExample()
        {
            IMath[] maths = Program.LoadMaths().Values.ToArray();

            Assert.Equal(6, maths.Select(math => math.Caption).Distinct().Count());
            foreach (IMath math in maths)
            {
                string caption = math.Caption;
                Assert.DoesNotContain("Zenrolor_Math_", caption);
                Assert.Contains("示例：", caption);
                Assert.Contains("\t" + math.Name + "(", caption);
            }
        }

        [Fact]
        public void Main_RunsFunctionByName_UnknownNameExitsWithOne()
        {
            StringWriter output = new StringWriter();
            System.Console.SetOut(output);
            Assert.Equal(1, Program.Main(new[] { "Simulate_None" }));
            Assert.Equal(0, Program.Main(new[] { "Simulate_BrokenLine", "11,20", "12" }));
            // For 11,20 at count 12, BrokenLine has risen to 20 at count 10 and fallen back to 18,
            // which is the last line printed.
            Assert.EndsWith("18" + System.Environment.NewLine, output.ToString());
        }
    }
}
