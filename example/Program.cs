using System;
using MedicalManage.Interface.BLL.Service;

namespace MedicalManage.Interface.Example
{
    /// <summary>
    /// Plays the service layer's part: creates BusinessService and calls it.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            var service = new BusinessService();
            Console.WriteLine("Server time: " + service.QueryServerTime().ReturnValue);
        }
    }
}
