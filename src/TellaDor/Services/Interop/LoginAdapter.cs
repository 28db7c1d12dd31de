/*
 * Declares TPSource, an attribute that only stores the path string given to its constructor, plus
 * the login and logout result types. Both results extend InterOpResult with a public LOGIN_CODES
 * field. None of their constructors set that field, so it keeps its default value until a caller
 * assigns it.
 */
using System;

namespace TellaDor.Services.Interop
{
    public class TPSource : Attribute
    {
        public string Path;
        public TPSource(string path)
        {
            Path = path;
        }
    }

    public class LoginInteropResult : InterOpResult
    {
        public LOGIN_CODES  loginCodes;

        public LoginInteropResult() : base() { }
        public LoginInteropResult(int m_ReturnCode, string m_Message, bool m_HasToInterrupt) : base(m_ReturnCode, m_Message, m_HasToInterrupt) { }
        public LoginInteropResult(int m_ReturnCode, string m_Message, bool m_HasToInterrupt, Exception m_InnerException) : base(m_ReturnCode, m_Message, m_HasToInterrupt, m_InnerException) { }
    }

    public class LogoutInteropResult : InterOpResult
    {
        public LOGIN_CODES loginCodes;

        public LogoutInteropResult() : base() { }
        public LogoutInteropResult(int m_ReturnCode, string m_Message, bool m_HasToInterrupt) : base(m_ReturnCode, m_Message, m_HasToInterrupt) { }
        public LogoutInteropResult(int m_ReturnCode, string m_Message, bool m_HasToInterrupt, Exception m_InnerException) : base(m_ReturnCode, m_Message, m_HasToInterrupt, m_InnerException) { }
    }
}
