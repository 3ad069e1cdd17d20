/*
 * Runs the SQL text held in buff[0] against the database connection of the equipment whose code is
 * parameters[0], and returns the rows it reads as a DataTable. Blank SQL, no parameters, an
 * unknown equipment code or a connection that is not a DbConnection each return the shared empty
 * NullResult table. The connection is opened only when it is not already open, and only then
 * closed again after reading.
 */
using System;
using System.Linq;
using System.Text;
using Zenrolor.Maths;
using ICSharpCode.Core;
using System.Data;
using Zenrolor.Equips;
using System.Data.Common;

namespace Zenrolor.Math.Database
{
    /// <summary>
    /// 执行SQL
    /// </summary>
    public class ExecuteSql : IMath
    {
        public string Name
        {
            get { return "Database_ExecuteSql"; }
        }

        public string Caption
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("\t").AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Database_ExecuteSql_Caption")));
                //Demo
                builder.AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Demo_Text")));
                builder.Append("\t").Append(this.Name).AppendLine("(A1)");
                return builder.ToString();
            }
        }

        /// <summary>
        /// One empty DataTable instance is shared by every early exit, so those results carry no
        /// rows and no SQL table name.
        /// </summary>
        private object NullResult = new DataTable();

        public object Execute(string[] parameters, object[] buff, string equipBrand)
        {
            string sql = string.Empty;
            // buff[0] is used only when it exists, is not null and its string form is not blank;
            // for example buff = { "  " } leaves sql empty and returns NullResult.
            if (buff.Length > 0 && buff[0] != null && !string.IsNullOrWhiteSpace(buff[0].ToString()))
            {
                sql = buff[0].ToString();
            }
            if (string.IsNullOrWhiteSpace(sql))
            {
                return NullResult;
            }
            if (parameters.Length < 1)
            {
                return NullResult;
            }
            // This code is the key looked up in the equipment factory's AllEquips map.
            string equipCode = parameters[0];

            BaseEquip equip = null;
            if (!Zenrolor.Equips.Factory.Instance.AllEquips.TryGetValue(equipCode, out equip))
            {
                return NullResult;
            }
            DbConnection conn = equip.Main.ConnType.Connection as DbConnection;
            if (conn == null)
            {
                return NullResult;
            }

            // isOpened records whether the connection was already open, so a connection opened
            // here is the only kind closed again below.
            bool isOpened = true;
            if (conn.State != ConnectionState.Open)
            {
                isOpened = false;
                conn.Open();
            }
            DataTable dt = new DataTable();
            DbCommand cmd = conn.CreateCommand();
            try
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sql;
                // DataTable.Load reads the whole result set, creating columns from the reader's
                // schema and adding each row.
                dt.Load(cmd.ExecuteReader());
                if (!isOpened)
                {
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so the caller still receives dt with
                // whatever was loaded, possibly nothing.
                LoggingService<ExecuteSql>.Error("执行SQL函数异常：" + ex.Message, ex);
            }
            // Naming the table after its SQL text lets the caller see which statement produced it.
            dt.TableName = sql;
            return dt;
        }
    }
}
