/*
 * Provides static helpers that read, insert, update, delete, copy and move rows in the takeoff
 * database of the application's main document, plus a wrapper that runs database work inside a
 * document transaction. Most helpers accept either a table name or an LcTkTableEnum. The enum
 * overloads resolve the name through DocumentTakeoffExtensions and forward to the name overloads.
 * Queries are built as SQL text with String.Format or concatenation and run on commands created
 * from MainDocument.Database.Value. Inserts and updates use the connection the caller passes, such
 * as the one DBExecuteOrder hands to its handler. Delete commands are cached per table in shared
 * static state until Terminate disposes them.
 */
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using LorravexApp = Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
    /// <summary>
    /// Delegate representation for executing in the database
    /// </summary>
    /// <param name="connection">PelvoTor Connection</param>
    public delegate EndTransactionType DatabaseExecuteHandler(PelvotorConnection connection);

    /// <summary>
    /// Outcome a DatabaseExecuteHandler reports back, also stored as the transaction type of each
    /// DatabaseExecuteResult. DBExecuteOrder commits only on Commit; Rollback and UnKnown both roll
    /// the database transaction back.
    /// </summary>
    public enum EndTransactionType
    {
        /// <summary>
        /// Default value of the enum; a handler returning it gets the rollback branch in
        /// DBExecuteOrder, the same as Rollback.
        /// </summary>
        UnKnown,
        Commit,
        Rollback
    }

    /// <summary>
    /// A complementary helper to the Pelvotor API that assists in performing some additional common operations.
    /// </summary>
    public class DatabaseUtilities
    {
        #region private members

        // Internally caches the commands used to perform the deletion operation to improve efficiency
        //缓存对应表的删除sql
        private static Dictionary<LcTkTableEnum, PelvotorCommand> m_delete_entity_cmd = new Dictionary<LcTkTableEnum, PelvotorCommand>();
        // Parameter name used in SQL statement to identify the entity to delete
        private const string IdParameter = "@Id";
        // Parameter name used in SQL statement for a string condition value
        private const string ConditionValueParameter = "@ConditionValue";
        /// <summary>
        /// Filled lazily by DefaultDatabaseOperationToolTip from the resource string. If the lookup
        /// returns null the field stays null, and the lookup is repeated on the next read.
        /// </summary>
        private static string m_defaultDatabaseOperationToolTip = null;
        /// <summary>
        /// 数据库操作结果事件
        /// 调用runDB返回值或者调用DbExecuteOrder
        /// </summary>
        public static EventHandler<DbExecuteResultEventArgs> DBExecuteResult;
        #endregion
        #region DB functions 

        //<summary>
        //按条件查询资源表数据
        //</summary>
        //<param name="dbTableName">表名</param>
        //<param name="fieldName">查询字段名</param>
        //<param name="conditionFieldName">检索字段名</param>
        //<param name="conditionValue">检索值</param>
        //<returns>查询结果字符串列表</returns>
        public static List<String> SelectEntity(String dbTableName, String fieldName, String conditionFieldName, long? conditionValue)
        {
            // Results are flattened row by row across every column the query returns, and SQL null
            // is kept as a null entry. For example, fieldName "a, b" over two matching rows gives
            // [a1, b1, a2, b2], while a single field gives one entry per row. An empty list means
            // either invalid input or no match.
            List<String> values = new List<String>();

            // 验证字段
            if (!ValidateFields(fieldName))
            {
                values.Clear();
                return values;
            }

            // 组合sql
            string sql = "SELECT {0} FROM {1} WHERE {2} is {3}";
            // IS rather than = lets a null conditionValue match null columns. With
            // conditionFieldName "parent", null gives "... WHERE parent is null" and 42 gives "...
            // WHERE parent is 42". The number is written into the SQL text as a literal, not bound
            // as a parameter.
            sql = String.Format(sql, fieldName, dbTableName, conditionFieldName, (conditionValue == null) ? "null" : conditionValue.ToString());

            // 执行sql
            using (PelvotorCommand command = LorravexApp.MainDocument.Database.Value.CreateCommand())
            {
                command.CommandText = sql;
                using (PelvoTorDataReader reader = command.ExecuteReader())
                {
                    // 读取执行后的结果
                    while (reader.Read())
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // 特殊情况：如果值为null
                            if (reader[i] is DBNull)
                            {
                                values.Add(null);
                            }
                            // 保存数据
                            else
                            {
                                // Non-null values are stored through ToString, so numbers come
                                // back in their default .NET text form, and fractional numbers
                                // follow the current culture.
                                values.Add(reader[i].ToString());
                            }
                        }
                    }
                }
            }

            return values;
        }

        //<summary>
        //按条件查询资源表数据
        //</summary>
        //<param name="dbTableName">表名</param>
        //<param name="fieldName">查询字段名</param>
        //<param name="conditionFieldName">检索字段名</param>
        //<param name="conditionValue">检索值</param>
        //<returns>查询结果字符串列表</returns>
        public static List<string> SelectEntity(String dbTableName, String fieldName, String conditionFieldName, String conditionValue)
        {
            // Uses the same flattened row-by-column layout as the long? overload, but the
            // condition value is bound as the @ConditionValue parameter instead of being written
            // into the SQL text.
            List<String> values = new List<String>();

            // 验证字段
            if (!ValidateFields(fieldName))
            {
                values.Clear();
                return values;
            }

            // 解决字符串连接报的错
            if(String.IsNullOrEmpty(conditionValue))
            {
                // A null or empty conditionValue returns an empty list without querying, so this
                // overload cannot find rows whose condition column holds an empty string.
                return values;
            }
     
            // 组合sql
            string sql = "SELECT {0} FROM {1} WHERE {2} = {3}";
            // Only the value is parameterised. fieldName, dbTableName and conditionFieldName are
            // still formatted straight into the SQL text, so they must already be valid column and
            // table names or expressions.
            sql = String.Format(sql, fieldName, dbTableName, conditionFieldName, ConditionValueParameter);

            // 执行sql
            using (PelvotorCommand command = LorravexApp.MainDocument.Database.Value.CreateCommand())
            {
                command.CommandText = sql;
                // The parameter name must equal the placeholder written into the SQL through
                // ConditionValueParameter, or the value is not bound to it.
                PelvotorParameter param = command.CreateParameter();
                param.ParameterName = ConditionValueParameter;
                param.Value = conditionValue;
                command.Parameters.Add(param);
                using (PelvoTorDataReader reader = command.ExecuteReader())
                {
                    // 读取执行后的结果
                    while (reader.Read())
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // 特殊情况：如果值为null
                            if (reader[i] is DBNull)
                            {
                                values.Add(null);
                            }
                            // 保存数据
                            else
                            {
                                values.Add(reader[i].ToString());
                            }
                        }
                    }
                }
            }

            return values;
        }

        //<summary>
        //按条件查询资源表数据
        //</summary>
        //<param name="dbTableName">表名</param>
        //<param name="fieldName">查询字段名</param>
        //<param name="conditionFieldName">检索字段名</param>
        //<param name="conditionValue">检索值</param>
        //<returns>查询结果字符串列表</returns>
        public static List<String> SelectEntity(String dbTableName, String fieldName, String conditionFieldName, Guid? conditionValue)
        {
            List<String> values = new List<String>();

            // 验证字段
            if (!ValidateFields(fieldName))
            {
                values.Clear();
                return values;
            }

            // A null Guid, and likewise Guid.Empty below, returns an empty list without touching
            // the database.
            if (conditionValue == null)
            {
                return values;
            }

            if (conditionValue.Value == Guid.Empty)
            {
                return values;
            }
            // 组合sql
            string sql = "SELECT {0} FROM {1} WHERE {2} = {3}";
            // The Guid is written as a hex blob literal built from its ToByteArray bytes, so it
            // matches a column holding those 16 bytes. ToByteArray reverses the first three
            // groups: 00112233-4455-6677-8899-aabbccddeeff becomes
            // x'33221100554477668899AABBCCDDEEFF' once BitConverter.ToString's dashes are removed.
            // The Guid overload of IsTableContainsValue builds the same literal.
            sql = String.Format(sql, fieldName, dbTableName, conditionFieldName, "x'" +
                                                                                BitConverter.ToString(conditionValue.Value.ToByteArray()).Replace("-", string.Empty) +
                                                                                "'");

            // 执行sql
            using (PelvotorCommand command = LorravexApp.MainDocument.Database.Value.CreateCommand())
            {
                command.CommandText = sql;
                using (PelvoTorDataReader reader = command.ExecuteReader())
                {
                    // 读取执行后的结果
                    while (reader.Read())
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // 特殊情况：如果值为null
                            if (reader[i] is DBNull)
                            {
                                values.Add(null);
                            }
                            // 保存数据
                            else
                            {
                                values.Add(reader[i].ToString());
                            }
                        }
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// 根据资源点ID，查询所有的TakeOffGul
        /// </summary>
        /// <returns></returns>
        public static List<Guid> SelectAllTakeoffGuids()
        {
            // The hash set collapses repeated model item ids, so each Guid appears once. The
            // returned list follows hash set enumeration order, not row order.
            HashSet<Guid> resultHasSet = new HashSet<Guid>();
            DocumentTakeoff documentTakeoff =
                    LorravexApp.MainDocument.GetTakeoff();
            // Selects the ModelItemId column of the takeoff Objects table and filters out nulls in
            // SQL, so the Guid cast below does not meet DBNull.
            string strSql = string.Format("SELECT {0} FROM {1} WHERE  {0} IS NOT NULL",
                                          documentTakeoff.Objects.ModelItemId.Name,
                                          documentTakeoff.Objects.DbTableName);
            using (PelvotorCommand command = LorravexApp.MainDocument.Database.Value.CreateCommand())
            {
                command.CommandText = strSql;
                using (PelvoTorDataReader reader = command.ExecuteReader())
                {
                    // 读取执行后的结果
                    while (reader.Read())
                    {
                        // The cast requires the reader to return this column as a Guid; any other
                        // stored type throws InvalidCastException.
                        resultHasSet.Add((Guid)reader[0]);
                    }
                }
            }
            return resultHasSet.ToList();
        }

        /// <summary>
        /// 获取所有的GUID
        /// </summary>
        /// <param name="dbTable"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static List<Guid> SelectAllGuids(LcTkTableEnum dbTable, String fieldName)
        {
            // Unlike SelectAllTakeoffGuids, there is no WHERE filter and no de-duplication. Every
            // non-null value in every returned column is added, repeats included, in reader order.
            string dbTableName =
                  DocumentTakeoffExtensions.ConvertTableEnumToDBTableName(LorravexApp.MainDocument.GetTakeoff(), dbTable);

            // 组合sql
            string sql = "SELECT {0} FROM {1}";
            sql = String.Format(sql, fieldName, dbTableName);

            List<Guid> resultList = new List<Guid>();
            // 执行sql
            using (PelvotorCommand command = LorravexApp.MainDocument.Database.Value.CreateCommand())
            {
                command.CommandText = sql;
                using (PelvoTorDataReader reader = command.ExecuteReader())
                {
                    // 读取执行后的结果
                    while (reader.Read())
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // 特殊情况：如果值为null
                            if (!(reader[i] is DBNull))
                            {
                                // Each non-null value must come back as a Guid for this cast. A
                                // null column is skipped rather than added as Guid.Empty.
                                resultList.Add((Guid)reader[i]);
                            }
                        }
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// 查询数据库字段
        /// </summary>
        /// <param name="dbTable"></param>
        /// <param name="id"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static Guid SelectGuid(LcTkTableEnum dbTable, Int64 id, String fieldName)
        {
            // Reads one Guid from the row with the given rowId. The result stays Guid.Empty when
            // no row matches or when the column holds null.
            string dbTableName = DocumentTakeoffExtensions.ConvertTableEnumToDBTableName(LorravexApp.MainDocument.GetTakeoff(), dbTable);

            // 组合sql
            string sql = "SELECT {0} FROM {1} WHERE rowId = {2}";
            sql = String.Format(sql, fieldName, dbTableName, id);

            Guid resultGuid = Guid.Empty;
            // 执行sql
            using (PelvotorCommand command = LorravexApp.MainDocument.Database.Value.CreateCommand())
            {
                command.CommandText = sql;
                using (PelvoTorDataReader reader = command.ExecuteReader())
                {
                    // Only the first row and first column are read, even if fieldName names
                    // several columns.
                    if (reader.Read() && !(reader[0] is DBNull))
                    {
                        resultGuid = (Guid)reader[0];
                    }
                }
            }

            return resultGuid;
        }

        /// <summary>
        /// 查询资源ID为指定的数量
        /// </summary>
        /// <returns></returns>
        public static long SelectResourceCount()
        {
            // Counts RowId values across the whole Resources table with no condition. COUNT yields
            // a single row, so the result is the number of resource rows with a non-null RowId.
            ResourceTable resourceTable = LorravexApp.MainDocument.GetTakeoff().Resources;
            string strSql =
                @"Select Count({0}) from {1} ";
            strSql = string.Format(strSql,
                                   resourceTable.RowId.Name,
                                   resourceTable.DbTableName);
            long result = 0;
            using (PelvotorCommand command = LorravexApp.MainDocument.Database.Value.CreateCommand())
            {
                command.CommandText = strSql;
                using (PelvoTorDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read() && !(reader[0] is DBNull))
                    {
                        // The cast assumes the reader returns COUNT as an Int64; any other numeric
                        // type would throw InvalidCastException.
                        result = (long)reader[0];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 根据父对象id，查询其子对象数量
        /// </summary>
        /// <param name="item_id"></param>
        /// <returns></returns>
        public static long SelectItemObjectCount(long item_id)
        {
            // Counts rows of the takeoff Objects table whose Parent column equals item_id, with
            // the id written into the SQL as a literal. An item with no children gives 0.
            var objectTake = LorravexApp.MainDocument.GetTakeoff().Objects;
            string strSql =
                 @"Select Count({0}) from {1} where {2} = {3}";
            strSql = string.Format(strSql,
                                   objectTake.RowId.Name,
                                   objectTake.DbTableName,
                                   objectTake.Parent.Name,
                                   item_id);
            long result = 0;
            using (PelvotorCommand command = LorravexApp.MainDocument.Database.Value.CreateCommand())
            {
                command.CommandText = strSql;
                using (PelvoTorDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read() && !(reader[0] is DBNull))
                    {
                        result = (long)reader[0];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 根据父对象查询子对象Lid
        /// </summary>
        /// <param name="dbTable"></param>
        /// <param name="id"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static HashSet<Guid> SelectGuidsByParentID(LcTkTableEnum dbTable, Int64 id, String fieldName, string parentName)
        {
            // Get table name
            string dbTableName =
                  DocumentTakeoffExtensions.ConvertTableEnumToDBTableName(LorravexApp.MainDocument.GetTakeoff(), dbTable);

            // 组合sql
            string sql = "SELECT {0} FROM {1} WHERE {2} = {3}";
            // parentName is the column compared with id. Only the first column of each row is
            // read, null values are skipped, and the hash set drops repeated Guids.
            sql = String.Format(sql, fieldName, dbTableName, parentName, id);

            Guid resultGuid = Guid.Empty;
            HashSet<Guid> result = new HashSet<Guid>();
            // 执行sql
            using (PelvotorCommand command = LorravexApp.MainDocument.Database.Value.CreateCommand())
            {
                command.CommandText = sql;
                using (PelvoTorDataReader reader = command.ExecuteReader())
                {
                    // 读取执行后的结果
                    while (reader.Read())
                    {
                        if (!(reader[0] is DBNull))
                        {
                            result.Add((Guid)reader[0]);
                        }
                    }
                }
            }

            return result;
        }

        //<summary>
        //按条件查询资源表数据
        //</summary>
        //<param name="dbTable">资源表</param>
        //<param name="fieldName">查询字段名</param>
        //<param name="conditionFieldName">检索字段名</param>
        //<param name="conditionValue">检索值</param>
        //<returns>查询结果字符串列表</returns>
        public static List<String> SelectEntity(LcTkTableEnum dbTable, String fieldName, String conditionFieldName, String conditionValue)
        {
            // これはきっととりあえず必要だ・・・
            string dbTableName =
                DocumentTakeoffExtensions.ConvertTableEnumToDBTableName(LorravexApp.MainDocument.GetTakeoff(), dbTable);

            // Enum overloads like this one resolve the table name from the current takeoff and
            // forward the call, so results and edge cases are those of the matching table-name
            // overload.
            return SelectEntity(dbTableName, fieldName, conditionFieldName, conditionValue);
        }

        //<summary>
        //按条件查询资源表数据
        //</summary>
        //<param name="dbTable">资源表</param>
        //<param name="fieldName">查询字段名</param>
        //<param name="conditionFieldName">检索字段名</param>
        //<param name="conditionValue">检索值</param>
        //<returns>查询结果字符串列表</returns>
        public static List<String> SelectEntity(LcTkTableEnum dbTable, String fieldName, String conditionFieldName, long? conditionValue)
        {
            // これはきっととりあえず必要だ・・・
            string dbTableName =
                DocumentTakeoffExtensions.ConvertTableEnumToDBTableName(LorravexApp.MainDocument.GetTakeoff(), dbTable);

            return SelectEntity(dbTableName, fieldName, conditionFieldName, conditionValue);
        }

        //<summary>
        //按条件查询资源表数据
        //</summary>
        //<param name="dbTable">资源表</param>
        //<param name="fieldName">查询字段名</param>
        //<param name="conditionFieldName">检索字段名</param>
        //<param name="conditionValue">检索值</param>
        //<returns>查询结果字符串列表</returns>
        public static List<String> SelectEntity(LcTkTableEnum dbTable, String fieldName, String conditionFieldName, Guid? conditionValue)
        {
            // これはきっととりあえず必要だ・・・
            string dbTableName =
                DocumentTakeoffExtensions.ConvertTableEnumToDBTableName(LorravexApp.MainDocument.GetTakeoff(), dbTable);

            return SelectEntity(dbTableName, fieldName, conditionFieldName, conditionValue);
        }

        //<summary>
        //按条件查询资源表数据
        //</summary>
        //<param name="dbTable">资源表名</param>
        //<param name="id">ID</param>
        //<param name="fieldName">查询字段名</param>
        //<returns>查询结果字符串</returns>
        public static String SelectEntity(String dbTableName, long id, String fieldName)
        {
            // 验证字段
            if (!ValidateFields(fieldName))
            {
                // An empty fieldName returns null, which is also the value returned for a stored
                // SQL null below.
                return null;
            }

            bool read = false;
            // Stays String.Empty when no row has this rowId, which is how a missing row differs
            // from a null value in the result.
            String result = String.Empty;

            // 组合sql
            string sql = "SELECT {0} FROM {1} WHERE rowId = {2}";
            sql = String.Format(sql, fieldName, dbTableName, id);

            // 执行sql
            using (PelvotorCommand command = LorravexApp.MainDocument.Database.Value.CreateCommand())
            {
                command.CommandText = sql;
                using (PelvoTorDataReader reader = command.ExecuteReader())
                {
                    // 读取执行后的结果
                    read = reader.Read();
                    // The value is read by column name, so fieldName must be a single column whose
                    // result name equals fieldName. If several rows matched, only the first would
                    // be used.
                    if (read)
                    {
                        // 特殊情况：如果值为null
                        if (reader[fieldName] is DBNull)
                        {
                            return null;
                        }
                        // 获取数据
                        result = reader[fieldName].ToString();
                    }
                }
            }

            return result;
        }

        //<summary>
        //按条件查询资源表数据
        //</summary>
        //<param name="dbTable">资源表枚举</param>
        //<param name="id">ID</param>
        //<param name="fieldName">查询字段名</param>
        //<returns>查询结果字符串</returns>
        public static String SelectEntity(LcTkTableEnum dbTable, long id, String fieldName)
        {
            // これはきっととりあえず必要だ・・・
            string dbTableName =
                DocumentTakeoffExtensions.ConvertTableEnumToDBTableName(LorravexApp.MainDocument.GetTakeoff(), dbTable);
            return SelectEntity(dbTableName, id, fieldName);
        }

        //<summary>
        //按指定ID和表名来查询资源表数据
        //</summary>
        //<param name="dbTableName">资源表名</param>
        //<param name="id">ID</param>
        //<param name="fieldNames">查询字段名称列表</param>
        //<returns>返回结果数据Key Value</returns>
        public static Dictionary<String, String> SelectEntity(String dbTableName, long id, List<String> fieldNames)
        {
            // Returns an empty dictionary both for invalid fieldNames and when no row has this
            // rowId. Otherwise it holds one entry per requested name, with SQL null stored as a
            // null value.
            bool read = false;
            Dictionary<String, String> returnKeyValue = new Dictionary<string, string>();
            // 验证字段信息
            if (!ValidateFields(fieldNames))
            {
                returnKeyValue.Clear();
                return returnKeyValue;
            }

            // 拼接field1,field2 字符串
            if (fieldNames.Count > 0)
            {
                string strFields = String.Empty;
                foreach (String fieldName in fieldNames)
                {
                    // Each name is appended with ", ", and the Substring below cuts the last two
                    // characters: ["a", "b"] becomes "a, b, " and then "a, b".
                    strFields += fieldName + ", ";
                }
                // 去除最后的 ", "
                strFields = strFields.Substring(0, strFields.Length - 2);

                // 组合sql
                string sql = "SELECT {0} FROM {1} WHERE rowId = {2}";
                sql = String.Format(sql, strFields, dbTableName, id);

                // 执行sql
                using (PelvotorCommand command = LorravexApp.MainDocument.Database.Value.CreateCommand())
                {
                    command.CommandText = sql;
                    using (PelvoTorDataReader reader = command.ExecuteReader())
                    {
                        // 读取执行后的结果
                        read = reader.Read();
                        if (read)
                        {
                            // Dictionary.Add throws ArgumentException if fieldNames repeats a
                            // name. Each name must also equal a result column name for
                            // reader[fieldName] to find it.
                            foreach (String fieldName in fieldNames)
                            {
                                // 特殊情况：如果值为null
                                if (reader[fieldName] is DBNull)
                                {
                                    returnKeyValue.Add(fieldName, null);
                                }
                                // 保存数据
                                else
                                {
                                    returnKeyValue.Add(fieldName, reader[fieldName].ToString());
                                }
                            }
                        }
                    }
                }
            }
            return returnKeyValue;
        }

        //<summary>
        //按指定ID和表名来查询资源表数据
        //</summary>
        //<param name="dbTable">资源表</param>
        //<param name="id">ID</param>
        //<param name="fieldNames">查询字段名称列表</param>
        //<returns>返回结果数据Key Value</returns>
        public static Dictionary<String, String> SelectEntity(LcTkTableEnum dbTable, long id, List<String> fieldNames)
        {
            // これはきっととりあえず必要だ・・・
            string dbTableName =
                DocumentTakeoffExtensions.ConvertTableEnumToDBTableName(LorravexApp.MainDocument.GetTakeoff(), dbTable);
            return SelectEntity(dbTableName, id, fieldNames);
        }

        //<summary>
        //按ID查询资源表数据
        //</summary>
        //<param name="dbTableName">资源表名</param>
        //<param name="id">ID</param>
        //<returns>查询结果Key Value</returns>
        public static Dictionary<String, String> SelectEntity(String dbTableName, long id)
        {
            // SELECT * puts every column of the row into the result, keyed by the column names the
            // reader reports. No field names are supplied, so no validation step is needed.
            bool read = false;
            Dictionary<String, String> returnKeyValue = new Dictionary<string, string>();

            // 组合sql
            string sql = "SELECT * FROM {0} WHERE rowId = {1}";
            sql = String.Format(sql, dbTableName, id);

            // 执行sql
            using (PelvotorCommand command = LorravexApp.MainDocument.Database.Value.CreateCommand())
            {
                command.CommandText = sql;
                using (PelvoTorDataReader reader = command.ExecuteReader())
                {
                    // 读取执行后的结果
                    read = reader.Read();
                    if (read)
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // 特殊情况：如果值为null
                            if (reader[i] is DBNull)
                            {
                                // GetName(i) supplies the key, and null columns become null
                                // entries rather than being left out, so the key set is the same
                                // for every row of the table.
                                returnKeyValue.Add(reader.GetName(i), null);
                            }
                            // 保存数据
                            else
                            {
                                returnKeyValue.Add(reader.GetName(i), reader[i].ToString());
                            }
                        }
                    }
                }
            }

            return returnKeyValue;
        }

        //<summary>
        //按ID查询资源表数据
        //</summary>
        //<param name="dbTable">资源表名</param>
        //<param name="id">ID</param>
        //<returns>查询结果Key Value</returns>
        public static Dictionary<String, String> SelectEntity(LcTkTableEnum dbTable, long id)
        {
            // これはきっととりあえず必要だ・・・
            string dbTableName =
                DocumentTakeoffExtensions.ConvertTableEnumToDBTableName(LorravexApp.MainDocument.GetTakeoff(), dbTable);
            return SelectEntity(dbTableName, id);
        }

        //<summary>
        //按ID查询数据表中的列数据
        //</summary>
        //<param name="dbTableName">资源表名</param>
        //<param name="id">ID</param>
        //<returns>查询结果Key Value</returns>
        public static Dictionary<String, String> SelectInputColumnValue(String dbTableName, long id, IList<TakeoffVariableDefinition> fieldNames)
        {
            // Each variable is selected as IFNULL of its value column and its original value
            // column, aliased to the variable Name. The stored value wins, and the original value
            // is the fallback when it is null.
            bool read = false;
            Dictionary<String, String> returnKeyValue = new Dictionary<string, string>();
            // 验证字段信息
            if (!ValidateFields(fieldNames))
            {
                returnKeyValue.Clear();
                return returnKeyValue;
            }

            // 拼接field1,field2 字符串
            if (fieldNames.Count > 0)
            {
                var builder = new StringBuilder();
                foreach (var takeoffVariableDefinition in fieldNames)
                {
                    // For one definition with ValueDbColumnName v, OriginalValueDbColumnName o and
                    // Name A, the loop yields "IFNULL(v, o) as 'A', ".
                    builder.Append("IFNULL(");
                    builder.Append(takeoffVariableDefinition.ValueDbColumnName);
                    builder.Append(", ");
                    builder.Append(takeoffVariableDefinition.OriginalValueDbColumnName);
                    builder.Append(")");
                    builder.Append(" as '");
                    builder.Append(takeoffVariableDefinition.Name);
                    builder.Append("', ");
                }
                // 去除最后的 ", "
                builder.Remove(builder.Length - 2, 1);

                // 组合sql
                string sql = "SELECT {0} FROM {1} WHERE rowId = {2}";
                // The Remove above deletes only the comma at Length - 2 and leaves the trailing
                // space, giving "IFNULL(v, o) as 'A' ". The StringBuilder is formatted in through
                // its ToString.
                sql = String.Format(sql, builder, dbTableName, id);

                // 执行sql
                using (PelvotorCommand command = LorravexApp.MainDocument.Database.Value.CreateCommand())
                {
                    command.CommandText = sql;
                    using (PelvoTorDataReader reader = command.ExecuteReader())
                    {
                        // 读取执行后的结果
                        read = reader.Read();
                        if (read)
                        {
                            // Values are read back by the alias Name. ValidateFields checks only
                            // ValueDbColumnName, so Name and OriginalValueDbColumnName must be set
                            // by the caller, and repeated Names make Dictionary.Add throw.
                            foreach (TakeoffVariableDefinition fieldName in fieldNames)
                            {
                                // 特殊情况：如果值为null
                                if (reader[fieldName.Name] is DBNull)
                                {
                                    returnKeyValue.Add(fieldName.Name, null);
                                }
                                // 保存数据
                                else
                                {
                                    returnKeyValue.Add(fieldName.Name, reader[fieldName.Name].ToString());
                                }
                            }
                        }
                    }
                }
            }

            return returnKeyValue;
        }

        //<summary>
        //按ID查询数据表中的列数据
        //</summary>
        //<param name="dbTable">资源表名</param>
        //<param name="id">ID</param>
        //<returns>查询结果Key Value</returns>
        public static Dictionary<String, String> SelectInputColumnValue(LcTkTableEnum dbTable, long id, IList<TakeoffVariableDefinition> fieldNames)
        {
            // これはきっととりあえず必要だ・・・
            string dbTableName =
                DocumentTakeoffExtensions.ConvertTableEnumToDBTableName(LorravexApp.MainDocument.GetTakeoff(), dbTable);
            return SelectInputColumnValue(dbTableName, id, fieldNames);
        }

        //<summary>
        //查询表中满足条件的ID列表
        //</summary>
        //<param name="selectSql">sql</param>
        //<returns>返回ID列表</returns>
        //<remarks>
        //ID列表是queryEntity返回的资源表的rowID，
        //不是TableFormat中object_id中的id
        //</remarks>
        public static List<long> SelectIds(String selectSql)
        {
            // Runs the caller's SQL exactly as given and reads only its first column. Each
            // non-null value goes through ToString and long.TryParse, and values that don't parse
            // are skipped without error: 12 and "12" both yield 12, while 12.5 is dropped.
            List<long> result = new List<long>();

            // 执行sql
            using (PelvotorCommand command = LorravexApp.MainDocument.Database.Value.CreateCommand())
            {
                command.CommandText = selectSql;
                using (PelvoTorDataReader reader = command.ExecuteReader())
                {
                    // 读取执行后的结果
                    while (reader.Read())
                    {
                        if (!(reader[0] is DBNull))
                        {
                            long id;
                            if (long.TryParse(reader[0].ToString(), out id))
                            {
                                result.Add(id);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 查询某个值是否存在
        /// </summary>
        /// <param name="table"></param>
        /// <param name="conditionFieldName"></param>
        /// <param name="conditionID"></param>
        /// <returns></returns>
        public static bool IsTableContainsValue(LcTkTableEnum table, string conditionFieldName, long conditionID)
        {
            string dbTableName;
            // The Markup table is resolved through LcTkUtility and its markup table name instead
            // of the takeoff enum conversion used for every other table.
            if (table == LcTkTableEnum.Markup)
            {
                dbTableName = LcTkUtility.GetDatabaseTableName(LcTkUtility.MarkupTableName);
            }
            else
            {
                dbTableName = DocumentTakeoffExtensions.ConvertTableEnumToDBTableName(LorravexApp.MainDocument.GetTakeoff(), table);
            }
            // EXISTS yields one row holding 1 or 0, which is read as a long. conditionID is
            // written into the SQL as a literal.
            string sql = @"SELECT EXISTS(SELECT 1 FROM {0} WHERE {1} = {2})";
            sql = String.Format(sql, dbTableName, conditionFieldName, conditionID);
            // 执行sql
            using (PelvotorCommand command = LorravexApp.MainDocument.Database.Value.CreateCommand())
            {
                command.CommandText = sql;
                using (PelvoTorDataReader reader = command.ExecuteReader())
                {
                    bool bContainsValue = false;
                    if (reader.Read())
                    {
                        bContainsValue = (long)reader[0] != 0;
                    }

                    return bContainsValue;
                }
            }
        }

        /// <summary>
        /// 查询某个值是否存在
        /// </summary>
        /// <param name="table"></param>
        /// <param name="conditionFieldName"></param>
        /// <param name="conditionID"></param>
        /// <returns></returns>
        public static bool IsTableContainsValue(LcTkTableEnum table, string conditionFieldName, Guid? conditionID)
        {
            // A null id returns false without querying. Unlike the long overload, Markup gets no
            // special case here and goes through the enum conversion.
            if(conditionID == null)
            {
                return false;
            }
          
            string dbTableName = DocumentTakeoffExtensions.ConvertTableEnumToDBTableName(LorravexApp.MainDocument.GetTakeoff(), table);
            string sql = @"SELECT EXISTS(SELECT 1 FROM {0} WHERE {1} = {2})";
            // Uses the same hex blob literal as the Guid SelectEntity overload, so a match needs
            // the column to hold the ToByteArray bytes of the Guid.
            sql = String.Format(sql, dbTableName, conditionFieldName, "x'" +
                                                                BitConverter.ToString(conditionID.Value.ToByteArray()).Replace("-", string.Empty) +
                                                                "'");
            // 执行sql
            using (PelvotorCommand command = LorravexApp.MainDocument.Database.Value.CreateCommand())
            {
                command.CommandText = sql;
                using (PelvoTorDataReader reader = command.ExecuteReader())
                {
                    bool bContainsValue = false;
                    if (reader.Read())
                    {
                        bContainsValue = (long)reader[0] != 0;
                    }

                    return bContainsValue;
                }
            }
        }
        #endregion

        #region Add functions

        //<summary>
        //插入新的数据
        //</summary>
        //<param name="connection">PelvoTorConnection</param>
        //<param name="dbTableName">表名</param>
        //<param name="fields">字段集合</param>
        //<returns>成功的条数</returns>
        public static int AddEntity(PelvotorConnection connection, String dbTableName, Dictionary<String, String> fields)
        {
            // 验证Dictionary数据
            if (!ValidateFields(fields))
            {
                // Returns -1 for a null or empty dictionary or an empty key, which keeps it apart
                // from the row count ExecuteNonQuery returns on success.
                return -1;
            }
            DocumentTakeoff documentTakeoff =
                LorravexApp.MainDocument.GetTakeoff();
            // The table name is turned back into an LcTkTableEnum so CommonUtilities can report
            // whether the table has a BS column to fill and which column holds the parent id.
            LcTkTableEnum lcTableType =
                DocumentTakeoffExtensions.ConvertDBTableNameToTableEnum(documentTakeoff,
                                                                        dbTableName);
            // 根据configTableName的ColumnName来生成新的BSValue
            string bsColumnName;
            string parentColumnName;
            bool needSetBSValue =
                CommonUtilities.GetBSAndParentColumnName(lcTableType, out bsColumnName, out parentColumnName);
            if (needSetBSValue)
            {
                bool bsValueNull = true;
                if (fields.ContainsKey(bsColumnName))
                {
                    bsValueNull = string.IsNullOrEmpty(fields[bsColumnName]);
                }
                // When the BS column is missing or empty, a new value is generated and written
                // into the caller's dictionary. The caller sees the generated value afterwards,
                // and it is part of the INSERT below.
                if (bsValueNull)
                {//生成新的bsValue
                    // The dictionary indexer throws KeyNotFoundException if fields lacks the
                    // parent column, and long.Parse throws on a non-numeric parent id. A null or
                    // empty parent id is passed on as a null parent.
                    string parentID = fields[parentColumnName];
                    long? parentIDValue = null;
                    if (!string.IsNullOrEmpty(parentID))
                    {
                        parentIDValue = long.Parse(parentID);
                    }
                    // GetNextAvailableBSValue receives the parsed parent id, or null, together
                    // with the table type; its result is stored as text through ToString.
                    string newBSValue = CommonUtilities.GetNextAvailableBSValue(parentIDValue, lcTableType).ToString();
                    fields[bsColumnName] = newBSValue;
                }
            }

            // 成功的条数
            int result = 0;

            // 组合插入sql
            StringBuilder strSql = new StringBuilder("INSERT INTO " + dbTableName + " (");
            // 添加字段名
            foreach (KeyValuePair<string, string> field in fields)
            {
                // Column names and values come from two separate passes over the same dictionary,
                // which is not changed between them, so the enumeration order matches and each
                // value lines up with its column.
                strSql.Append(field.Key.EscapeSQL() + ", ");
            }
            // 去除最后的 ", "
            strSql.Remove(strSql.Length - 2, 2);
            // 添加内容
            strSql.Append(") ");
            strSql.Append("VALUES (");
            foreach (KeyValuePair<string, string> field in fields)
            {
                // 添加具体的值
                if (field.Value == null)
                {
                    // A null value becomes the SQL keyword null. Any other value, including an
                    // empty string, is passed through EscapeSQL and quoted, so an empty string is
                    // stored as text rather than as null.
                    strSql.Append("null, ");
                }
                else
                {
                    strSql.Append("'" + field.Value.EscapeSQL() + "', ");
                }
            }
            // 去除最后的 ", "
            strSql.Remove(strSql.Length - 2, 2);
            // For fields {a: "x", b: null} the statement is shaped like INSERT INTO t (a, b)
            // VALUES ('x', null), with names and values passed through EscapeSQL.
            strSql.Append(") ");

            // The INSERT runs on the connection the caller passed in, and the affected-row count
            // from ExecuteNonQuery is returned, 1 for a single inserted row.
            using (PelvotorCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = strSql.ToString();
                result = cmd.ExecuteNonQuery();
            }

            return result;
        }

        //<summary>
        //插入新的数据
        //</summary>
        //<param name="connection">PelvoTorConnection</param>
        //<param name="dbTable">资源表</param>
        //<param name="fields">字段集合</param>
        //<returns>成功的条数</returns>
        public static int AddEntity(PelvotorConnection connection, LcTkTableEnum dbTable, Dictionary<String, String> fields)
        {
            // これはきっととりあえず必要だ・・・
            string dbTableName = DocumentTakeoffExtensions.ConvertTableEnumToDBTableName(LorravexApp.MainDocument.GetTakeoff(), dbTable);
            // This overload turns the enum into a table name, and the name overload turns the name
            // back into an enum for the BS lookup.
            return AddEntity(connection, dbTableName, fields);
        }

        #endregion
        #region Delete functions


        //<summary>
        //删除数据表中指定的数据
        //</summary>
        //<param name="dbTable">资源表枚举</param>
        //<param name="id">RowId(窗口上的ID不是这个)</param>
        //<returns>成功的条数</returns>
        public static int DeleteEntity(LcTkTableEnum dbTable, Int64 id)
        {
            // The command comes from the per-table cache and is reused on every call, so its
            // parameter list is cleared before @Id is bound again. Without the clear, parameters
            // would pile up on the shared command. Returns the number of rows deleted.
            PelvotorCommand cmd = GetDeleteEntityCmd(dbTable);
            cmd.Parameters.Clear();
            PelvotorParameter param = cmd.CreateParameter();
            param.ParameterName = IdParameter;
            param.Value = id;
            cmd.Parameters.Add(param);

            return cmd.ExecuteNonQuery();
        }

        //<summary>
        //删除数据表中指定的数据
        //</summary>
        //<param name="connection">PelvoTorConnection</param>
        //<param name="dbTableName">资源表名</param>
        //<param name="id">ID</param>
        //<returns>成功的条数</returns>
        public static int DeleteEntity(PelvotorConnection connection, String dbTableName, Int64 id)
        {
            // 成功的条数
            int result = 0;

            // 执行sql
            using (PelvotorCommand cmd = connection.CreateCommand())
            {
                // Matches on LcTkUtility.ConfigTableIDColumnName with the id written as a literal.
                // It runs on the caller's connection and builds a fresh command each time instead
                // of using the cache.
                cmd.CommandText = "DELETE FROM " + dbTableName + " WHERE " + LcTkUtility.ConfigTableIDColumnName + "= " + id;
                result = cmd.ExecuteNonQuery();
            }

            return result;
        }

        //<summary>
        //删除数据表中指定的数据
        //</summary>
        //<param name="connection">PelvoTorConnection</param>
        //<param name="dbTable">资源表枚举</param>
        //<param name="id">ID</param>
        //<returns>成功的条数</returns>
        public static int DeleteEntity(PelvotorConnection connection, LcTkTableEnum dbTable, Int64 id)
        {
            // Runs through the cached delete command for the table, which GetDeleteEntityCmd
            // builds on the main document's database.
            return DatabaseUtilities.DeleteEntity(dbTable, id);
        }

        #endregion
        #region Update functions

        //<summary>
        //更新数据表中指定的字段的数据
        //</summary>
        //<param name="connection">PelvoTorConnection</param>
        //<param name="dbTableName">资源表名</param>
        //<param name="id">ID</param>
        //<param name="fieldName">更新的字段名</param>
        //<param name="fieldValue">该字段的值</param>
        //<returns>成功的条数</returns>
        public static int UpdateEntity(PelvotorConnection connection, String dbTableName, Int64 id, String fieldName, String fieldValue)
        {
            // 验证字段
            if (!ValidateFields(fieldName))
            {
                // Returns -1 for an empty field name, which differs from the 0 ExecuteNonQuery
                // gives when no row has this rowId.
                return -1;
            }

            // 成功的条数
            int result = 0;

            // 对特殊符号进行处理
            fieldValue = fieldValue.EscapeSQL();
            // The escaped value decides the form: a null result becomes the bare keyword null, and
            // anything else is wrapped in single quotes.
            if (fieldValue == null)
            {
                fieldValue = "null";
            }
            else
            {
                fieldValue = "'" + fieldValue + "'";
            }

            // 执行sql
            using (PelvotorCommand cmd = connection.CreateCommand())
            {
                // Produces UPDATE t SET col='value' WHERE rowId = id, matching on rowId, whereas
                // the table-name DeleteEntity matches on ConfigTableIDColumnName.
                cmd.CommandText = "UPDATE " + dbTableName + " SET " + fieldName.EscapeSQL() + "=" + fieldValue + " WHERE rowId = " + id;
                result = cmd.ExecuteNonQuery();
            }

            return result;
        }

        //<summary>
        //更新数据表中指定的字段的数据
        //</summary>
        //<param name="connection">PelvoTorConnection</param>
        //<param name="dbTable">资源表枚举</param>
        //<param name="id">ID</param>
        //<param name="fieldName">更新的字段名</param>
        //<param name="fieldValue">该字段的值</param>
        //<returns>成功的条数</returns>
        public static int UpdateEntity(PelvotorConnection connection, LcTkTableEnum dbTable, Int64 id, String fieldName, String fieldValue)
        {
            // これはきっととりあえず必要だ・・・
            string dbTableName = DocumentTakeoffExtensions.ConvertTableEnumToDBTableName(LorravexApp.MainDocument.GetTakeoff(), dbTable);

            return UpdateEntity(connection, dbTableName, id, fieldName, fieldValue);
        }

        //<summary>
        //更新数据表中指定的字段的数据
        //</summary>
        //<param name="connection">PelvoTorConnection</param>
        //<param name="dbTableName">资源表名</param>
        //<param name="id">ID</param>
        //<param name="fields">需要更新的字段集合</param>
        //<returns>成功的条数</returns>
        public static int UpdateEntity(PelvotorConnection connection, String dbTableName, Int64 id, Dictionary<String, String> fields)
        {
            // 验证字段
            if (!ValidateFields(fields))
            {
                return -1;
            }

            // 成功的条数
            int result = 0;

            // 拼接sql
            StringBuilder strSql = new StringBuilder("UPDATE " + dbTableName + " SET ");
            foreach (KeyValuePair<String, String> field in fields)
            {
                string value = string.Empty;

                // 对特殊符号进行处理
                value = field.Value.EscapeSQL();
                // Here the null test looks at the original field.Value, while the quoted text uses
                // the escaped value.
                if (field.Value == null)
                {
                    value = "null";
                }
                else
                {
                    value = "'" + value + "'";
                }

                strSql.Append(field.Key.EscapeSQL() + "=" + value + ", ");
            }
            // 去除最后的 ", "
            strSql.Remove(strSql.Length - 2, 2);
            // For {a: "x", b: null} and id 5 the statement becomes UPDATE t SET a='x', b=null
            // WHERE rowId = 5 once the trailing ", " has been removed.
            strSql.Append(" WHERE rowId = " + id);

            // 执行sql
            using (PelvotorCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = strSql.ToString();
                result = cmd.ExecuteNonQuery();
            }

            return result;
        }

        //<summary>
        //更新数据表中指定的字段的数据
        //</summary>
        //<param name="connection">PelvoTorConnection</param>
        //<param name="dbTable">资源表枚举</param>
        //<param name="id">ID</param>
        //<param name="fields">需要更新的字段集合</param>
        //<returns>成功的条数</returns>
        public static int UpdateEntity(PelvotorConnection connection, LcTkTableEnum dbTable, Int64 id, Dictionary<String, String> fields)
        {
            // これはきっととりあえず必要だ・・・
            string dbTableName = DocumentTakeoffExtensions.ConvertTableEnumToDBTableName(LorravexApp.MainDocument.GetTakeoff(), dbTable);

            return UpdateEntity(connection, dbTableName, id, fields);
        }

        #endregion
        #region Copy functions

        //<summary>
        //数据表中数据的COPY操作
        //</summary>
        //<param name="connection">PelvoTorConnection</param>
        //<param name="entityTable">作对象资源表枚举</param>
        //<param name="id">ID</param>
        //<param name="parentTable">父资源表枚举</param>
        //<param name="parentId">父ID</param>
        //<returns>成功的条数</returns>
        public static Int64 CopyEntity(PelvotorConnection connection, LcTkTableEnum entityTable, Int64 id, LcTkTableEnum parentTable, Int64? parentId)
        {
            // A null parentId is sent to LcTkTableUtility.Copy as -1 with the last flag set to
            // true, so the flag, not the number, carries the no-parent case. The copy uses the
            // caller's internal connection, and Copy's Int64 result is returned unchanged.
            long realParentId = -1;
            if (parentId != null)
            {
                realParentId = parentId.Value;
            }
            return LcTkTableUtility.Copy(connection.InternalGetConnection(), entityTable, id, parentTable, realParentId, parentId == null);
        }

        #endregion

        #region Move functions

        //<summary>
        //数据表中数据的MOVE操作
        //</summary>
        //<param name="connection">PelvoTorConnection</param>
        //<param name="entityTable">数据移动操作的对象资源表枚举</param>
        //<param name="id">移动操作要移动的对象表的对象id</param>
        //<param name="parentTable">数据移动操作的父资源表枚举</param>
        //<param name="parentId">父ID</param>
        public static void MoveEntity(PelvotorConnection connection, LcTkTableEnum entityTable, Int64 id, LcTkTableEnum parentTable, Int64? parentId)
        {
            // Uses the same null-parent mapping as CopyEntity: -1 plus a true flag, passed with
            // the caller's internal connection to LcTkTableUtility.Move.
            long realParentId = -1;
            if (parentId != null)
            {
                realParentId = parentId.Value;
            }
            LcTkTableUtility.Move(connection.InternalGetConnection(), entityTable, id, parentTable, realParentId, parentId == null);
        }

        #endregion
        #region DBExecute

        //<summary>
        //DB execute通用方法
        //</summary>
        //<param name="handler">handler</param>
        //<param name="tooltip">Transaction名称</param>
        //<param name="action">操作方式action</param>
        //<returns>DB执行结果</returns>
        //<remarks>需要trx的情况下使用这个方法，否则需要自己注意trx的执行情况</remarks>
        public static DatabaseExecuteResult DBExecute(DatabaseExecuteHandler handler, String tooltip = null, DatabaseChangedAction action = DatabaseChangedAction.None)
        {
            // When the document already has a live database transaction, the handler runs inside
            // it on the document's database connection, and its returned EndTransactionType is not
            // consulted. The result then reports a successful Commit, with no DBExecuteResult
            // event, and exceptions from the handler propagate. Otherwise the call goes through
            // DBExecuteOrder with no pre or post handler.
            DatabaseExecuteResult result = null;
            DocumentTakeoff documentTakeoff = LorravexApp.MainDocument.GetTakeoff();
            //如果当前的文档有打开的数据库事务，就执行传入的handle。
            if (documentTakeoff.Database.ExistLiveTransaction)
            {
                handler(documentTakeoff.Database.Value);
                result = new DatabaseExecuteResult(EndTransactionType.Commit, true, 0, null);
            }
            else
            {
                result = DBExecuteOrder(null, handler, null, tooltip, action);
            }
            return result;
        }

        //<summary>
        //DB execute(有执行顺序)通用方法
        //用于banb 操作 1.清空数据库2.提交数据库修改3.提交成功之后马上运行R2相关函数
        //</summary>
        //<param name="prevHandler">prev handler</param>
        //<param name="handler">数据库连接handler</param>
        //<param name="postHandler">post handler</param>
        //<param name="tooltip">transaction名称</param>
        //<param name="action">操作方式action</param>
        //<returns>DB执行结果</returns>
        public static DatabaseExecuteResult DBExecuteOrder(NWExecuteHandler prevHandler, DatabaseExecuteHandler handler, NWExecuteHandler postHandler, String tooltip = null, DatabaseChangedAction action = DatabaseChangedAction.None)
        {
            // Work runs in this order: open a document transaction named by tooltip, run
            // prevHandler, open a database transaction with action, run handler on its connection,
            // and commit or roll back by the handler's result. Then the database transaction
            // closes, postHandler runs after either outcome, and the document transaction closes.
            DatabaseExecuteResult result = null;
            DocumentTakeoff documentTakeoff = LorravexApp.MainDocument.GetTakeoff();
            // 指定结果
            bool canCommit = false;
            // 提交成功后改为true
            bool isCommitted = false;
            // 异常错误码
            int exceptionCode = 0;
            // 异常提示信息
            String exceptionInfo = null;
            // 回滚后改为true
            bool isRolllbackDocument = false;

            //Transaction:如果多个用户同时访问一个数据库,将会造成数据冲突，Transaction的中文意思是“事务”。
            //数据库事务是一种机制、一个操作序列，包含了一组数据库操作命令，并且把所有的命令作为一个整体一起向系统提交或撤消操作请求，
            //即这一组数据库命令要么同时执行成功，要么同时执行失败。事务是一个不可分割的工作逻辑单元。

            //开启新事务
            Transaction trans = null;

            // 创建事务的默认提示信息
            if (tooltip == null)
            {
                // A null tooltip falls back to the cached resource string from
                // DefaultDatabaseOperationToolTip.
                tooltip = DefaultDatabaseOperationToolTip;
            }
            // Only DatabaseException is caught. Any other exception leaves this method without the
            // document rollback, without a result and without the DBExecuteResult event.
            try
            {
                // 开始transaction
                using (trans = LorravexApp.MainDocument.BeginTransaction(tooltip))
                {
                    if (prevHandler != null)
                    {
                        // 前处理
                        prevHandler();
                    }
                    // DB开始transaction操作
                    using (PelvotorTransaction connecttrans = LorravexApp.MainDocument.Database.BeginTransaction(action))
                    {
                        // 执行数据库具体操作
                        var endType = handler(connecttrans.Connection);
                        // 计算跳出条件
                        canCommit = endType == EndTransactionType.Commit;
                        // Any handler result other than Commit, UnKnown included, takes the
                        // rollback branch.
                        if (canCommit)
                        {
                            // 提交
                            connecttrans.Commit();
                            // isCommitted is set only after Commit returns. A DatabaseException
                            // thrown by Commit therefore leaves canCommit true and isCommitted
                            // false, which the result step below reports as a failed Commit.
                            isCommitted = true;
                        }
                        else
                        {
                            // 回滚
                            connecttrans.Rollback();
                            // Records that the handler asked for the rollback. The document itself
                            // is rolled back later in the result step, after both transactions
                            // have closed.
                            isRolllbackDocument = true;
                        }
                    }
                    if (postHandler != null)
                    {
                        // 后处理
                        postHandler();
                    }
                }
            }
            catch (DatabaseException ex)
            {
                // 内部错误回滚所有数据库操作
                TakeoffImpl.RollbackDocument(LorravexApp.MainDocument);

                // The message is formatted from a resource template with the exception text. It is
                // shown to the user unless the error code is 4103, but the code and message are
                // recorded in every case.
                string errMsg = String.Format(
                    LorravexApp.Resources.TryGetString("TakeoffPlugin_Database_Internal_Error"),
                    ex.Message);

                // 重复资源点id判断
                if (ex.ErrorCode != 4103)
                {
                    NWMessageBox.Show(errMsg, NWMessageBox.Icon.Error);
                }

                // 记录错误代码
                exceptionCode = ex.ErrorCode;

                // 记录错误提示
                exceptionInfo = ex.Message;
            }

            // 最终结果处理
            if (canCommit)
            {
                // Example: if the handler returns Commit and nothing throws, the result is
                // (Commit, true, 0, null). If Commit threw a DatabaseException with code X and
                // message M, the result is (Commit, false, X, M).
                if (isCommitted)
                {
                    result = new DatabaseExecuteResult(EndTransactionType.Commit, true, 0, null);
                }
                else
                {
                    // 提交时发生异常
                    result = new DatabaseExecuteResult(EndTransactionType.Commit, false, exceptionCode, exceptionInfo);
                }
            }
            else
            {
                // The document is rolled back here only when the handler asked for a rollback. If
                // the handler threw instead, canCommit is still false, so the result is a
                // failed Rollback with the caught error code and message. That document was
                // already rolled back in the catch block.
                if (isRolllbackDocument)
                {
                    // 回滚所有数据库操作
                    TakeoffImpl.RollbackDocument(LorravexApp.MainDocument);
                }

                // A rollback the handler asked for counts as a successful outcome. A caught
                // database error makes IsSuccessful false.
                result = new DatabaseExecuteResult(EndTransactionType.Rollback, exceptionInfo == null, exceptionCode, exceptionInfo);
            }

            // 触发事件
            if (DBExecuteResult != null)
            {
                // Subscribers receive a null sender and the same result object this method
                // returns. The event fires for both commit and rollback outcomes, but DBExecute
                // does not raise it when it runs inside an existing transaction.
                DBExecuteResult(null, new DbExecuteResultEventArgs { result = result });
            }
            return result;
        }

        #endregion
        #region private functions

        /// <summary>
        /// 验证输入字段
        /// </summary>
        /// <param name="fieldName">字段名</param>
        /// <returns></returns>
        public static bool ValidateFields(String fieldName)
        {
            // 验证字段不为空
            if (string.IsNullOrEmpty(fieldName))
            {
                // Returns false only for null or empty, so a whitespace-only name passes.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 验证输入字段
        /// </summary>
        /// <param name="fieldNames">字段名</param>
        /// <returns></returns>
        public static bool ValidateFields(List<String> fieldNames)
        {
            // 验证字段不为空
            if (fieldNames == null)
            {
                // Returns false for a null list, an empty list, or any null or empty name.
                // Repeated names are not rejected here.
                return false;
            }

            // 验证字段是否为empty
            if (fieldNames.Count <= 0)
            {
                return false;
            }

            // 验证字段名称不为空
            foreach (String name in fieldNames)
            {
                if (string.IsNullOrEmpty(name))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 验证输入字段
        /// </summary>
        /// <param name="fieldNames">字段名</param>
        /// <returns></returns>
        public static bool ValidateFields(IList<TakeoffVariableDefinition> fieldNames)
        {
            // 验证字段不为空
            if (fieldNames == null)
            {
                return false;
            }

            // 验证字段是否为empty
            if (fieldNames.Count <= 0)
            {
                return false;
            }

            // 验证字段名称不为空
            foreach (var definition in fieldNames)
            {
                // Only a null entry or an empty value column name fails the check;
                // OriginalValueDbColumnName and Name are not checked.
                if (definition == null)
                {
                    return false;
                }

                if (String.IsNullOrEmpty(definition.ValueDbColumnName))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 验证输入字段
        /// </summary>
        /// <param name="fields">字段集合</param>
        /// <returns></returns>
        public static bool ValidateFields(Dictionary<String, String> fields)
        {
            // 验证列表不为空
            if (fields == null)
            {
                // Only keys are checked. Null values are allowed, and AddEntity and UpdateEntity
                // write them as SQL null.
                return false;
            }

            // 验证列表是否为empty
            if (fields.Count <= 0)
            {
                return false;
            }

            // 验证Key不为空
            foreach (KeyValuePair<String, String> entry in fields)
            {
                if (string.IsNullOrEmpty(entry.Key))
                {
                    return false;
                }
            }

            return true;
        }

        //<summary>
        //获取指定的DeleteEntityCommand
        //</summary>
        //<param name="type">type</param>
        //<returns>LorravexAPI.Data.PelvotorCommand</returns>
        private static PelvotorCommand GetDeleteEntityCmd(LcTkTableEnum type)
        {
            PelvotorCommand result = null;
            // One command is built per table on first use, on the main document's database, and
            // kept in the static cache until Terminate. The table name is resolved only at
            // creation, and the @Id placeholder is bound on each call by DeleteEntity.
            if (!m_delete_entity_cmd.TryGetValue(type, out result))
            {
                result =
                    LorravexApp.MainDocument.GetTakeoff().Database.Value.CreateCommand();
                String dbTableName =
                DocumentTakeoffExtensions.ConvertTableEnumToDBTableName(LorravexApp.MainDocument.GetTakeoff(), type);
                result.CommandText = "DELETE FROM " + dbTableName + " WHERE " + LcTkUtility.ConfigTableIDColumnName + "= " + IdParameter;

                m_delete_entity_cmd.Add(type, result);
            }
            return result;
        }

        #endregion
        public static string DefaultDatabaseOperationToolTip
        {
            get
            {
                if (m_defaultDatabaseOperationToolTip == null)
                {
                    m_defaultDatabaseOperationToolTip =
                        LorravexApp.Resources
                            .TryGetString("TakeoffPlugin_Default_Database_Operation_ToolTip");
                }
                return m_defaultDatabaseOperationToolTip;
            }
        }

        /// <summary>
        /// Disposes every cached delete command and empties the cache. A later DeleteEntity call
        /// builds a fresh command on the database of whichever document is then the main one.
        /// </summary>
        public static void Terminate()
        {
            // 释放
            foreach (var kvp in m_delete_entity_cmd)
            {
                // The cached commands are not wrapped in using blocks like the per-call commands
                // elsewhere, so this loop is where they get disposed.
                kvp.Value.Dispose();
            }

            m_delete_entity_cmd.Clear();
        }
    }
}
