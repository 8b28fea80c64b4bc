/*
 * Data shapes for terminal administration and hospital display: terminal keys and identity, socket
 * endpoint, adverts, password check, slip reprint, print records, and hospital, doctor, room, bed
 * and nurse details. Every member is a string. GetKeyByCodeOutput, TerminalInfo, SocketInfo,
 * DoCheckPasswordOut, HospitalInfo, DoctorInfo and RoomInfo derive from ResultBase, while
 * AdvertisementInfo, ReprintSlip, PrintResultItem, BedInfo and NurseInfo do not.
 */
using MedicalManage.Interface.Query.Terminal.Base;

namespace MedicalManage.Interface.Query.Terminal.System
{
    public class GetKeyByCodeOutput : ResultBase
    {
        public string TerminalCode { get; set; }
        public string Key { get; set; }
    }

    public class TerminalInfo : ResultBase
    {
        public string TerminalCode { get; set; }
        public string TerminalMAC { get; set; }
        public string TerminalType { get; set; }
        public string Address { get; set; }
        public string Version { get; set; }
        public string InstitutionId { get; set; }
        public string DeviceStatus { get; set; }
    }

    public class SocketInfo : ResultBase
    {
        public string Ip { get; set; }
        /// <summary>
        /// Port is a string, so a caller must parse it before opening a connection; nothing in this
        /// type checks its range.
        /// </summary>
        public string Port { get; set; }
    }

    public class AdvertisementInfo
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public string Url { get; set; }
    }

    public class DoCheckPasswordOut : ResultBase
    {
        public string Password { get; set; }
    }

    public class ReprintSlip
    {
        public string Serial { get; set; }
        public string Operation { get; set; }
        public string Amount { get; set; }
        public string BeginTime { get; set; }
    }

    public class PrintResultItem
    {
        /// <summary>
        /// XMLList holds the printed content as one string, with Type and PrintTime describing that
        /// print.
        /// </summary>
        public string XMLList { get; set; }
        public string Type { get; set; }
        public string PrintTime { get; set; }
    }

    public class HospitalInfo : ResultBase
    {
        public string HospitalName { get; set; }
        public string HospitalAddress { get; set; }
        public string HospitalTel { get; set; }
        public string HospitalIntroduction { get; set; }
    }

    public class DoctorInfo : ResultBase
    {
        public string DoctorCode { get; set; }
        public string DoctorName { get; set; }
        public string DepartmentCode { get; set; }
        public string DoctorLevel { get; set; }
        public string Introduction { get; set; }
    }

    public class RoomInfo : ResultBase
    {
        public string RoomCode { get; set; }
        public string RoomName { get; set; }
    }

    public class BedInfo
    {
        public string BedId { get; set; }
        public string BedName { get; set; }
        public string PatientName { get; set; }
    }

    public class NurseInfo
    {
        public string NurseCode { get; set; }
        public string NurseName { get; set; }
    }
}
