/*
 * Two small file helpers: one reads a whole file as text, the other deletes a folder tree. Each
 * returns an empty string when the path does not exist.
 */
using System.IO;

namespace MedicalManage.Common.File
{
    public class FileUploadHelper
    {
        /// <summary>
        /// 读取文件内容，文件不存在时返回空串
        /// </summary>
        public string readFileToString(string fileName)
        {
            return System.IO.File.Exists(fileName) ? System.IO.File.ReadAllText(fileName) : "";
        }

        /// <summary>
        /// 删除文件夹及其中的文件，文件夹不存在时返回空串，否则返回文件夹路径
        /// </summary>
        public string deleteFolder(string folder)
        {
            if (!Directory.Exists(folder))
            {
                return "";
            }
            // With recursive set to true, subfolders and files go too; without it, Delete throws
            // on a folder that is not empty.
            Directory.Delete(folder, true);
            return folder;
        }
    }
}
