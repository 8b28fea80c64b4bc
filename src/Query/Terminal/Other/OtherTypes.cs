/*
 * Data shapes for satisfaction questions and answer uploads, coded values and terminal action
 * records. UploadAnswerListOut derives from ResultBase and adds no members of its own.
 */
using MedicalManage.Interface.Query.Terminal.Base;

namespace MedicalManage.Interface.Query.Terminal.Other
{
    public class GetSatisfactionListOut
    {
        public string QuestionId { get; set; }
        public string Question { get; set; }
    }

    public class UploadAnswerListIn
    {
        public string SaName { get; set; }
        public string TerminalCode { get; set; }
        public string Answers { get; set; }
    }

    public class UploadAnswerListOut : ResultBase
    {
    }

    public class Code
    {
        public string TypeName { get; set; }
        public string CodeNo { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Input to BeginSaveAction; the tests find Content in the posted action text only after
    /// EndSaveAction has been called.
    /// </summary>
    public class SaveActionIn
    {
        public string TerminalCode { get; set; }
        public string ActionName { get; set; }
        public string Content { get; set; }
    }
}
