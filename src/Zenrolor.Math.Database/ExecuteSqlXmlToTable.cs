/*
 * Reads a single value, expected to be an XML-serialized DataTable, from the database connection
 * of the equipment whose code is parameters[0], and returns it rebuilt as a DataTable. The SQL
 * comes from buff[0], and the input checks, equipment lookup and connection handling match
 * ExecuteSql. The scalar text goes to DeserializeDataTable. Blank input or a blank scalar result
 * returns the shared empty NullResult table.
 */
using System;
using System.Linq;
using System.Text;
using Zenrolor.Maths;
using ICSharpCode.Core;
using System.Data;
using Zenrolor.Equips;
using System.Data.Common;
using System.Xml.Serialization;
using System.IO;
using System.Xml;

namespace Zenrolor.Math.Database
{
    /// <summary>
    /// 执行SQL
    /// </summary>
    public class ExecuteSqlXmlToTable : IMath
    {
        public string Name
        {
            get { return "Database_ExecuteSqlXmlToTable"; }
        }

        public string Caption
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("\t").AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Database_ExecuteSqlXmlToTable_Caption")));
                //Demo
                builder.AppendLine(StringParser.Parse(ResourceService.GetString("Zenrolor_Math_Demo_Text")));
                builder.Append("\t").Append(this.Name).AppendLine("(A1)");
                return builder.ToString();
            }
        }

        /// <summary>
        /// Shared empty table returned by each early exit, carrying no rows and no SQL table name.
        /// </summary>
        private object NullResult = new DataTable();

        public object Execute(string[] parameters, object[] buff, string equipBrand)
        {
            string sql = string.Empty;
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

            // Only a connection opened here is closed again after the query.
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
                // ExecuteScalar returns the first column of the first row. It gives null when
                // there are no rows and DBNull.Value for an SQL NULL, and both leave strXml empty.
                object obj= cmd.ExecuteScalar();
                string strXml = string.Empty;
                if (obj != null && obj != DBNull.Value)
                {
                    strXml = obj.ToString();
                }
                // The connection is closed before deserializing, because the XML is already held
                // as a string.
                if (!isOpened)
                {
                    conn.Close();
                }
                // This return leaves the try block directly, so NullResult does not get the SQL as
                // its table name.
                if (string.IsNullOrWhiteSpace(strXml))
                {
                    return NullResult;
                }
                dt = DeserializeDataTable(strXml);
            }
            catch (Exception ex)
            {
                // The exception is logged, not rethrown. If deserialization failed, dt is still
                // the empty table created above.
                LoggingService<ExecuteSqlXmlToTable>.Error("执行SQL反序列化函数异常：" + ex.Message, ex);
            }
            // Naming the table after its SQL text lets the caller see which statement produced it.
            dt.TableName = sql;
            return dt;
        }
        /// <summary>
        /// Wraps the string in a StringReader and XmlReader and lets an XmlSerializer for DataTable
        /// rebuild the table. The text must be in the XML form that XmlSerializer writes for a
        /// DataTable, and any other content is rejected with an exception.
        /// </summary>
        private DataTable DeserializeDataTable(string pXml)
        {
            //读取流
            StringReader strReader = new StringReader(pXml);
            //创建 Xml 阅读器
            XmlReader xmlReader = XmlReader.Create(strReader);
            //Xml序列化器
            XmlSerializer serializer = new XmlSerializer(typeof(DataTable));
            //用序列化器进行反序列化
            return serializer.Deserialize(xmlReader) as DataTable;
        }
    }
}
