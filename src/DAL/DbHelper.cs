/*
 * Thin Npgsql layer. Each call opens its own connection from a named connection string, runs one
 * command whose positional parameters @p0, @p1… take args in order, and disposes the connection.
 * Higher helpers wrap that work in Try, which logs any exception under the calling member's name
 * and returns a fallback. They then shape rows into ResultBase or BaseList results by copying
 * columns into same-named properties. Result "0" means success; "-1" means a database error or
 * nothing found.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using MedicalManage.Common.Log4Net;
using MedicalManage.Constant;
using MedicalManage.Interface.Query.Terminal.Base;
using Npgsql;

[assembly: InternalsVisibleTo("MedicalManage.Interface.Tests")]

namespace MedicalManage.Interface.DAL.GALNOVIK
{
    /// <summary>
    /// 数据库访问：连接串取配置 connectionStrings，SQL 里的 @p0、@p1… 依次取 args 的值
    /// </summary>
    internal static class DbHelper
    {
        /// <summary>主库</summary>
        public const string Main = "SSM";

        /// <summary>另一数据库（院内导览）</summary>
        public const string Guide = "Guide";

        /// <summary>
        /// This is the Message of every result built by Failed.
        /// </summary>
        public const string DbError = "数据库错误";

        /// <summary>
        /// The caller owns the open connection and must dispose it. A name missing from
        /// connectionStrings makes the indexer return null, so the next step throws.
        /// </summary>
        public static NpgsqlConnection Open(string db = Main)
        {
            var conn = new NpgsqlConnection(ConfigurationManager.ConnectionStrings[db].ConnectionString);
            conn.Open();
            return conn;
        }

        public static NpgsqlCommand Command(NpgsqlConnection conn, string sql, object[] args, NpgsqlTransaction tx = null)
        {
            var cmd = new NpgsqlCommand(sql, conn, tx);
            for (int i = 0; args != null && i < args.Length; i++)
            {
                // The name "p" + i matches @p0, @p1… in the SQL, and null becomes DBNull: args
                // {"x", null} bind @p0 = 'x' and @p1 = NULL. AddWithValue infers the parameter
                // type from the CLR value, which is why callers cast in SQL, as in @p3::numeric.
                cmd.Parameters.AddWithValue("p" + i, args[i] ?? DBNull.Value);
            }
            return cmd;
        }

        /// <summary>
        /// 执行 work；数据库出错时记日志（调用方法名）并返回 fail
        /// </summary>
        public static T Try<T>(Func<T> work, T fail, [CallerMemberName] string method = "")
        {
            try
            {
                // method is filled by CallerMemberName unless passed in. First, FirstValue and
                // ResultList forward their own caller so the log names the public method.
                return work();
            }
            catch (Exception ex)
            {
                NeuLogger.Error(LogTypeConstant.LogTypeDB + "$" + method, ex);
                return fail;
            }
        }

        /// <summary>数据库出错时的结果：Result "-1"、Message DbError</summary>
        public static T Failed<T>() where T : ResultBase, new()
        {
            return new T { Result = "-1", Message = DbError };
        }

        /// <summary>found 为 null 时 Result "-1"、Message notFound，否则 found 的 Result "0"</summary>
        public static T Found<T>(T found, string notFound) where T : ResultBase, new()
        {
            // A found object is returned itself, with Result overwritten to "0" and its Message
            // left as it was.
            T result = found ?? new T { Message = notFound };
            result.Result = found == null ? "-1" : "0";
            return result;
        }

        /// <summary>第一行填入 T；无行时 Result "-1"、Message notFound</summary>
        public static T First<T>(string notFound, string sql, object[] args, [CallerMemberName] string method = "") where T : ResultBase, new()
        {
            // Failed<T>() is built up front even on success. A database exception gives Message
            // DbError and no row gives Message notFound; both carry Result "-1", so only Message
            // tells them apart.
            return Try(() => Found(List<T>(sql, args).FirstOrDefault(), notFound), Failed<T>(), method);
        }

        /// <summary>ReturnValue 为第一个值；无值时 Result "-1"、Message notFound</summary>
        public static ResultBase FirstValue(string notFound, string sql, object[] args, [CallerMemberName] string method = "")
        {
            return Try(() =>
            {
                // Scalar turns a NULL value into null, so a row whose first column is NULL counts
                // as not found, the same as no row at all.
                object value = Scalar(sql, args);
                return Found(value == null ? null : new ResultBase { ReturnValue = value.ToString() }, notFound);
            }, Failed<ResultBase>(), method);
        }

        /// <summary>db 库的查询列表，Result "0"</summary>
        public static BaseList<T> ResultList<T>(string db, string sql, object[] args = null, [CallerMemberName] string method = "") where T : new()
        {
            return Try(() => new BaseList<T> { Result = "0", list = ListOn<T>(db, sql, args) }, Failed<BaseList<T>>(), method);
        }

        /// <summary>
        /// 在一个事务里对每组参数执行 sql，返回影响行数
        /// </summary>
        public static int ExecuteBatch(string sql, IEnumerable<object[]> rows)
        {
            // There is no Try here. If any row throws before Commit, disposing the transaction
            // rolls back every earlier row and the exception propagates. An empty sequence commits
            // nothing and returns 0.
            int n = 0;
            using (var conn = Open())
            using (var tx = conn.BeginTransaction())
            {
                foreach (object[] args in rows)
                {
                    using (var cmd = Command(conn, sql, args, tx))
                    {
                        n += cmd.ExecuteNonQuery();
                    }
                }
                tx.Commit();
            }
            return n;
        }

        public static int Execute(string sql, params object[] args)
        {
            return ExecuteOn(Main, sql, args);
        }

        public static int ExecuteOn(string db, string sql, params object[] args)
        {
            using (var conn = Open(db))
            using (var cmd = Command(conn, sql, args))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public static object Scalar(string sql, params object[] args)
        {
            return ScalarOn(Main, sql, args);
        }

        public static object ScalarOn(string db, string sql, params object[] args)
        {
            using (var conn = Open(db))
            using (var cmd = Command(conn, sql, args))
            {
                object value = cmd.ExecuteScalar();
                // ExecuteScalar returns null when there is no row and DBNull for a NULL value;
                // both come out as null.
                return value == DBNull.Value ? null : value;
            }
        }

        public static DataTable Query(string sql, params object[] args)
        {
            return QueryOn(Main, sql, args);
        }

        public static DataTable QueryOn(string db, string sql, params object[] args)
        {
            using (var conn = Open(db))
            using (var cmd = Command(conn, sql, args))
            using (var reader = cmd.ExecuteReader())
            {
                var table = new DataTable();
                // Load reads every row into memory before the connection is closed, so the table
                // stays usable afterwards.
                table.Load(reader);
                return table;
            }
        }

        public static List<T> List<T>(string sql, params object[] args) where T : new()
        {
            return ListOn<T>(Main, sql, args);
        }

        public static List<T> ListOn<T>(string db, string sql, params object[] args) where T : new()
        {
            var list = new List<T>();
            foreach (DataRow row in QueryOn(db, sql, args).Rows)
            {
                list.Add(ToObject<T>(row));
            }
            return list;
        }

        /// <summary>
        /// 按列名（不分大小写）填写同名属性
        /// </summary>
        public static T ToObject<T>(DataRow row) where T : new()
        {
            var obj = new T();
            foreach (PropertyInfo pi in typeof(T).GetProperties())
            {
                // Read-only properties, indexers, properties without a matching column and NULL
                // cells are skipped, so those properties keep the defaults from new T().
                // Columns.Contains ignores case, so property DoctorName matches column doctorname.
                if (!pi.CanWrite || pi.GetIndexParameters().Length > 0 || !row.Table.Columns.Contains(pi.Name) || row[pi.Name] == DBNull.Value)
                {
                    continue;
                }
                object value = row[pi.Name];
                Type type = Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType;
                // Nullable types are unwrapped first, so an int? property gets Convert.ChangeType
                // to int. Strings go through Convert.ToString, so numeric 12.5 becomes "12.5". A
                // value that cannot be converted throws, and callers that go through Try turn that
                // into their fallback.
                pi.SetValue(obj, type == typeof(string) ? Convert.ToString(value) : Convert.ChangeType(value, type), null);
            }
            return obj;
        }
    }
}
