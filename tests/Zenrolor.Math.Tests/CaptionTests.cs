using System;
using System.Linq;
using System.Reflection;
using ICSharpCode.Core;
using Xunit;
using Zenrolor.Maths;

namespace Zenrolor.Math.Tests
{
    /// <summary>
    /// 帮助文本：登记两部分的字符串资源后，每个函数的 Caption 都是真实文本
    /// </summary>
    public class CaptionTests
    {
        [Fact]
        public void EveryCaption_HoldsItsTextDemoAndExample()
        {
            Assembly[] parts = { typeof(Database.ExecuteSql).Assembly, typeof(Simulate.Straight).Assembly };
            foreach (Assembly part in parts)
            {
                ResourceService.RegisterStrings(part);
            }
            IMath[] maths = parts.SelectMany(part => part.GetExportedTypes())
                .Where(type => typeof(IMath).IsAssignableFrom(type))
                .Select(type => (IMath)Activator.CreateInstance(type))
                .ToArray();

            Assert.Equal(6, maths.Select(math => math.Caption).Distinct().Count());
            foreach (IMath math in maths)
            {
                string caption = math.Caption;
                Assert.DoesNotContain("Zenrolor_Math_", caption);
                Assert.Contains("示例：", caption);
                Assert.Contains("\t" + math.Name + "(", caption);
            }
        }
    }
}
