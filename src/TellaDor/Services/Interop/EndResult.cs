/*
 * Adds no members to InterOpResult. Both constructors pass the return code, message and interrupt
 * flag, plus an optional inner exception, straight to the base.
 */
using System;

namespace TellaDor.Services.Interop
{
    public class EndResult : InterOpResult
    {
        public EndResult(int m_ReturnCode, string m_Message, bool m_HasToInterrupt) : base(m_ReturnCode, m_Message, m_HasToInterrupt)
        {
        }

        public EndResult(int m_ReturnCode, string m_Message, bool m_HasToInterrupt, Exception m_InnerException) : base(m_ReturnCode, m_Message, m_HasToInterrupt, m_InnerException)
        {
        }
    }
}
