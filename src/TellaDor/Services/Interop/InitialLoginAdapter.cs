/*
 * Two result types, one for the system check and one for the initial login. Each pairs
 * InterOpResult with its own interface (ISystemCheckResult or IInitialLoginInteropResult), so
 * callers can hold it by that interface. Neither adds state, and each constructor forwards the
 * code, message, interrupt flag and optional inner exception to the base.
 */
using TellaDor.HUD;
using System;

namespace TellaDor.Services.Interop
{
    public class SystemCheckResult : InterOpResult, ISystemCheckResult
    {
        public SystemCheckResult(int m_ReturnCode, string m_Message, bool m_HasToInterrupt) : base(m_ReturnCode, m_Message, m_HasToInterrupt)
        {
        }

        public SystemCheckResult(int m_ReturnCode, string m_Message, bool m_HasToInterrupt, Exception m_InnerException) : base(m_ReturnCode, m_Message, m_HasToInterrupt, m_InnerException)
        {
        }
    }

    public class InitialLoginInteropResult : InterOpResult, IInitialLoginInteropResult
    {
        public InitialLoginInteropResult(int m_ReturnCode, string m_Message, bool m_HasToInterrupt) : base(m_ReturnCode, m_Message, m_HasToInterrupt)
        {
        }

        public InitialLoginInteropResult(int m_ReturnCode, string m_Message, bool m_HasToInterrupt, Exception m_InnerException) : base(m_ReturnCode, m_Message, m_HasToInterrupt, m_InnerException)
        {
        }
    }    
}
