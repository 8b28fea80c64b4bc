/*
 * Downloads one file from an FTP directory into a local folder in binary mode, using the
 * credentials given at construction. Failures are not thrown. They are logged through NeuLogger
 * and reported by the false result and by failEntity.
 */
using System;
using System.IO;
using System.Net;
using MedicalManage.Common.Log4Net;

namespace MedicalManage.Common.Ftp
{
    /// <summary>
    /// FTP 下载，ftpPath 形如 ftp://host:port/dir
    /// </summary>
    public class FtpDownloadHelper
    {
        private readonly string ftpPath;
        private readonly string userName;
        private readonly string password;

        public FtpDownloadHelper(string ftpPath, string userName, string password)
        {
            this.ftpPath = ftpPath.TrimEnd('/');
            this.userName = userName;
            this.password = password;
        }

        /// <summary>
        /// 把远端 fileName 下载到 localPath 下同名文件；失败时 failEntity 为文件名
        /// </summary>
        public bool Download(string localPath, string fileName, ref string failEntity)
        {
            try
            {
                var request = (FtpWebRequest)WebRequest.Create(ftpPath + "/" + fileName);
                request.Method = WebRequestMethods.Ftp.DownloadFile;
                request.Credentials = new NetworkCredential(userName, password);
                request.UseBinary = true;
                // The local folder is created first, and nothing happens if it already exists.
                Directory.CreateDirectory(localPath);
                using (var response = (FtpWebResponse)request.GetResponse())
                using (var stream = response.GetResponseStream())
                using (var file = System.IO.File.Create(Path.Combine(localPath, fileName)))
                {
                    stream.CopyTo(file);
                }
                return true;
            }
            catch (Exception ex)
            {
                // failEntity is set only on failure; on success it keeps the caller's value.
                failEntity = fileName;
                NeuLogger.Error("FtpDownloadHelper$Download$" + fileName, ex);
                return false;
            }
        }
    }
}
