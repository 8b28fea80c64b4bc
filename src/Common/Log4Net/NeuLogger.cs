/*
 * Static logging facade over one log4net logger named "NeuLogger". Each method forwards its
 * message, and optionally an exception, at the matching level.
 */
using System;
using log4net;
using log4net.Config;

namespace MedicalManage.Common.Log4Net
{
    /// <summary>
    /// 日志，经 log4net 输出；配置取应用配置文件的 log4net 节
    /// </summary>
    public static class NeuLogger
    {
        /// <summary>
        /// The static initializer runs XmlConfigurator.Configure once, before the first log call,
        /// which reads the log4net section of the application config.
        /// </summary>
        private static readonly ILog log = Init();

        private static ILog Init()
        {
            XmlConfigurator.Configure();
            return LogManager.GetLogger("NeuLogger");
        }

        public static void Debug(string message)
        {
            log.Debug(message);
        }

        public static void Info(string message)
        {
            log.Info(message);
        }

        public static void Error(string message)
        {
            log.Error(message);
        }

        public static void Error(string message, Exception ex)
        {
            log.Error(message, ex);
        }
    }
}
