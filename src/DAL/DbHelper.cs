using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Reflection;
using System.Runtime.CompilerServices;
using MedicalManage.Common.Log4Net;
using MedicalManage.Constant;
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

        public static NpgsqlConnection Open(string db = Main)
        {
            var conn = new NpgsqlConnection(ConfigurationManager.ConnectionStrings[db].ConnectionString);
            conn.Open();
            return conn;
        }

        public static NpgsqlCommand Command(NpgsqlConnection conn, string sql, object[] args, NpgsqlTransaction tx = null)
        {
            var cmd = new NpgsqlCommand(sql, conn, tx);
            for (int i = 0; i < args.Length; i++)
            {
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
                return work();
            }
            catch (Exception ex)
            {
                NeuLogger.Error(LogTypeConstant.LogTypeDB + "$" + method, ex);
                return fail;
            }
        }

        /// <summary>
        /// 在一个事务里对每组参数执行 sql，返回影响行数
        /// </summary>
        public static int ExecuteBatch(string sql, IEnumerable<object[]> rows)
        {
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
                if (!pi.CanWrite || pi.GetIndexParameters().Length > 0 || !row.Table.Columns.Contains(pi.Name) || row[pi.Name] == DBNull.Value)
                {
                    continue;
                }
                object value = row[pi.Name];
                Type type = Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType;
                pi.SetValue(obj, type == typeof(string) ? Convert.ToString(value) : Convert.ChangeType(value, type), null);
            }
            return obj;
        }
    }
}
