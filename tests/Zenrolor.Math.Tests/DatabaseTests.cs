/*
 * Tests the two database functions by acting as the host. Each test creates a SQLite file in the
 * temp folder and runs its setup SQL there. It then registers the closed connection under a device
 * code in the shared Factory registry. Execute is called with that code in parameters[0] and the
 * query in buff[0]. ExecuteSql must return the query's rows and leave the connection closed. For
 * an unknown code, blank SQL or a failing query it must return an empty table.
 * ExecuteSqlXmlToTable must rebuild a DataTable from XML stored in the first result cell.
 */
using System.Data;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Data.Sqlite;
using Xunit;
using Zenrolor.Equips;
using Zenrolor.Math.Database;

namespace Zenrolor.Math.Tests
{
    /// <summary>
    /// 数据库函数：测试扮演宿主，在设备注册表中登记一个 SQLite 连接
    /// </summary>
    public class DatabaseTests
    {
        private static SqliteConnection Register(string code, string sql)
        {
            SqliteConnection conn = new SqliteConnection("Data Source=" + Path.GetTempFileName());
            conn.Open();
            SqliteCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
            // The connection is closed before it is registered, so the check on its state after a
            // run shows the function left it closed.
            conn.Close();
            // The registry is static and shared by all tests, so each test uses its own code (DB1,
            // DB2, DB3) to avoid replacing another's connection.
            Factory.Instance.AllEquips[code] = new BaseEquip { Main = { ConnType = { Connection = conn } } };
            return conn;
        }

        private static DataTable Run(Zenrolor.Maths.IMath math, string code, string sql)
        {
            return (DataTable)math.Execute(new[] { code }, new object[] { sql }, "");
        }

        [Fact]
        public void ExecuteSql_ReturnsRowsOfSelect()
        {
            SqliteConnection conn = Register("DB1", "create table t(id integer, name text); insert into t values (1, 'a'), (2, 'b');");
            DataTable dt = Run(new ExecuteSql(), "DB1", "select * from t order by id");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("b", dt.Rows[1]["name"]);
            Assert.Equal(ConnectionState.Closed, conn.State);
        }

        [Fact]
        public void ExecuteSql_UnknownCodeEmptySqlOrFailure_GiveEmptyTable()
        {
            Register("DB2", "create table t(id integer);");
            ExecuteSql math = new ExecuteSql();
            Assert.Equal(0, Run(math, "NONE", "select 1").Rows.Count);
            Assert.Equal(0, Run(math, "DB2", " ").Rows.Count);
            DataTable failed = Run(math, "DB2", "select * from missing");
            Assert.Equal(0, failed.Rows.Count);
            // The empty table returned for a failed query is named with the SQL text itself.
            Assert.Equal("select * from missing", failed.TableName);
        }

        [Fact]
        public void ExecuteSqlXmlToTable_ReturnsSerializedTable()
        {
            DataTable saved = new DataTable("saved");
            saved.Columns.Add("code", typeof(string));
            saved.Columns.Add("value", typeof(double));
            saved.Rows.Add("A1", 1.5);
            saved.Rows.Add("A2", 2.5);
            StringWriter writer = new StringWriter();
            new XmlSerializer(typeof(DataTable)).Serialize(writer, saved);
            // XmlSerializer writes attributes in double quotes, so the XML fits inside the
            // single-quoted SQL literal. Row 2 holds null, which must give an empty table.
            Register("DB3", "create table x(id integer, v text); insert into x values (1, '" + writer + "'), (2, null);");

            ExecuteSqlXmlToTable math = new ExecuteSqlXmlToTable();
            DataTable dt = Run(math, "DB3", "select v from x where id = 1");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("A2", dt.Rows[1]["code"]);
            // Column types come back from the serialized schema, so the value is a double 2.5
            // rather than text.
            Assert.Equal(2.5, dt.Rows[1]["value"]);
            Assert.Equal(0, Run(math, "DB3", "select v from x where id = 2").Rows.Count);
        }
    }
}
