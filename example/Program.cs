// 示例：扮演 Zenrolor 宿主（宿主不在本仓库），按名称运行任一函数。
// dotnet run --project example -- NAME [PARAMETERS] [BUFF] [CODE=SQLITE_FILE ...]
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using ICSharpCode.Core;
using Microsoft.Data.Sqlite;
using Zenrolor.Equips;
using Zenrolor.Maths;

namespace Zenrolor.Math.Example
{
    /// <summary>
    /// Two assemblies are loaded, each found through one of its types. Resource strings are
    /// registered before that assembly's functions are created. Main finds a function by the first
    /// argument and builds its parameters, buff and registered devices from the rest. It then
    /// prints the function's caption and result.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// 如宿主一样加载两部分的函数：登记字符串资源，每个实现 IMath 的公共类创建一次，按 Name 查找
        /// </summary>
        public static Dictionary<string, IMath> LoadMaths()
        {
            Dictionary<string, IMath> maths = new Dictionary<string, IMath>();
            foreach (Assembly part in new[] { typeof(Database.ExecuteSql).Assembly, typeof(Simulate.Straight).Assembly })
            {
                // Entries go into one shared table, so a name found again in the second assembly
                // replaces the first one's text.
                ResourceService.RegisterStrings(part);
                foreach (Type type in part.GetExportedTypes().Where(type => typeof(IMath).IsAssignableFrom(type)))
                {
                    IMath math = (IMath)Activator.CreateInstance(type);
                    // A later type with the same Name replaces an earlier one without an error.
                    maths[math.Name] = math;
                }
            }
            return maths;
        }

        public static int Main(string[] args)
        {
            Dictionary<string, IMath> maths = LoadMaths();
            IMath found;
            // No argument, or a name that no loaded function has, prints the known names and exits
            // with 1.
            if (args.Length == 0 || !maths.TryGetValue(args[0], out found))
            {
                Console.WriteLine("函数：" + string.Join(", ", maths.Keys));
                return 1;
            }
            // The second argument is split on commas, so "11,20" gives {"11","20"}. buff holds
            // only the third argument, as a string, for example a count.
            string[] parameters = args.Length > 1 ? args[1].Split(',') : new string[0];
            object[] buff = args.Length > 2 ? new object[] { args[2] } : new object[0];
            // Each further argument has the form CODE=FILE and adds a SQLite connection under CODE
            // in the shared device registry. Splitting with a count of 2 keeps any later '=' in
            // the file part.
            foreach (string[] equip in args.Skip(3).Select(arg => arg.Split('=', 2)))
            {
                SqliteConnection conn = new SqliteConnection("Data Source=" + equip[1]);
                Factory.Instance.AllEquips[equip[0]] = new BaseEquip { Main = { ConnType = { Connection = conn } } };
            }

            Console.WriteLine(found.Caption);
            // The device brand is always passed as an empty string.
            object result = found.Execute(parameters, buff, "");
            // A DataTable is printed as a tab-separated header followed by one line per row. Any
            // other result is printed as it is, and null is printed as "null".
            DataTable table = result as DataTable;
            if (table == null)
            {
                Console.WriteLine(result ?? "null");
                return 0;
            }
            Console.WriteLine(string.Join("\t", table.Columns.Cast<DataColumn>().Select(column => column.ColumnName)));
            foreach (DataRow row in table.Rows)
            {
                Console.WriteLine(string.Join("\t", row.ItemArray));
            }
            return 0;
        }
    }
}
