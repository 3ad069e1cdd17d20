// 替身（stand-in）：SharpDevelop 的 ICSharpCode.Core（此处没有可用的包），只有本项目调用的成员，按其调用方自行实现。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;

namespace ICSharpCode.Core
{
    /// <summary>
    /// 日志服务：写一行到标准错误
    /// </summary>
    public static class LoggingService<T>
    {
        public static void Error(string message, Exception ex)
        {
            Console.Error.WriteLine(typeof(T).Name + "：" + message + "（" + ex.Message + "）");
        }
    }

    /// <summary>
    /// 资源服务：宿主登记的字符串资源
    /// </summary>
    public static class ResourceService
    {
        private static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        /// <summary>
        /// 登记程序集中嵌入的 Resources/StringResources.resx
        /// </summary>
        public static void RegisterStrings(Assembly assembly)
        {
            foreach (string name in assembly.GetManifestResourceNames())
            {
                if (!name.EndsWith(".Resources.StringResources.resources"))
                {
                    continue;
                }
                using (ResourceReader reader = new ResourceReader(assembly.GetManifestResourceStream(name)))
                {
                    foreach (DictionaryEntry entry in reader)
                    {
                        strings[(string)entry.Key] = entry.Value as string;
                    }
                }
            }
        }

        /// <summary>
        /// 取字符串资源，没有登记的名称原样返回
        /// </summary>
        public static string GetString(string name)
        {
            string value;
            return strings.TryGetValue(name, out value) ? value : name;
        }
    }

    /// <summary>
    /// 字符串解析：展开 ${res:NAME}
    /// </summary>
    public static class StringParser
    {
        public static string Parse(string text)
        {
            // Only ${res:NAME} is expanded here and any other ${...} tag stays as written, whereas
            // SharpDevelop's StringParser also expands other prefixes such as property and env.
            return Regex.Replace(text, @"\$\{res:([^}]+)\}", m => ResourceService.GetString(m.Groups[1].Value));
        }
    }
}
