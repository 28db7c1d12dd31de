/*
 * Web service wrappers for the simulator checks, the hardware ID and serial number lookups, and a
 * parameter check, all built on the shared SimFleetManagerWS base over WS. Each subclass overrides
 * the WS hooks: fake request and response keys, WriteRequest to build the request, Request to
 * perform the call, and ReadResponse to turn the reply into a WSResult. Error codes are judged by
 * IsError and mapped through the ErrorResolver with group 33. Every call goes through the injected
 * cerberus except CheckParametersWS, which calls JALTALORDiagnosticTool, and every subclass
 * returns false from CallInThread.
 */
using System;
using System.Runtime.InteropServices;
using TellaDor.Configuration;
using TellaDor.Exceptions;

namespace TellaDor.Services.Simfleet
{
    /// <summary>
    /// Holds the cerberus and error resolver that every derived service uses. It also supplies the
    /// shared enable check, error test, error mapping and generic state-message keys.
    /// </summary>
    public abstract class SimFleetManagerWS: WS
    {
        /// <summary>
        /// Used by the derived services for building requests, making calls, parsing responses and,
        /// through isOK or isOKNoActive, testing every error code.
        /// </summary>
        protected ICerberus cerberus;
        /// <summary>
        /// Turns an internal code and message into the ErrorDescriptor that GetError reads.
        /// </summary>
        protected ErrorResolver errorresolver;

        /// <summary>
        /// The implicit base call here is the parameterless WS constructor, and Configuration is
        /// assigned to a member that WS declares.
        /// </summary>
        public SimFleetManagerWS(ICerberus cerberus, ErrorResolver errorresolver, IConfiguration Configuration) 
        {
            this.cerberus = cerberus;
            this.errorresolver = errorresolver;
            this.Configuration = Configuration;
        }

        /// <summary>
        /// This overload leaves cerberus and errorresolver null. IsError, GetError and every
        /// derived request or parse method would therefore throw a NullReferenceException unless
        /// those fields are set afterwards.
        /// </summary>
        public SimFleetManagerWS(System.Action<WSResult> responseTarget) : base(responseTarget)
        {
        }

        /// <summary>
        /// Left empty, so initialisation does nothing beyond what the constructor stored.
        /// </summary>
        protected override void Init()
        {
        }

        protected override bool IsEnabled()
        {
            // Any level below 1 disables the service: 0 or a negative level returns false, while 1
            // and above return true.
            if (GetEnableWebServicesLevel() < 1)
            {
                return false;
            }

            return true;
        }

        public override bool IsError(int errorCode)
        {
            // Judges codes with cerberus.isOK. The hardware ID, serial number and parameter
            // services override this to use isOKNoActive instead.
            return !cerberus.isOK(errorCode);
        }

        /// <summary>
        /// Copies all four outputs from the descriptor, converting the group and error codes to
        /// strings; hasToInterrupt comes from MustInterrupExecution.
        /// </summary>
        protected void GetErrorAux(ErrorDescriptor error, out string groupErrorCode, out string errorCode, out string errorMessage, out bool hasToInterrupt)
        {
            groupErrorCode = error.GroupCode.ToString();
            errorCode = error.ErrorCode.ToString();
            errorMessage = error.ErrorMessage;
            hasToInterrupt = error.MustInterrupExecution;
        }

        /// <summary>
        /// Every code is looked up in group 33 together with the internal message. The values
        /// returned are those of the resolved descriptor, so for internal code 12 the errorCode
        /// output is whatever the descriptor's ErrorCode holds, not necessarily "12".
        /// </summary>
        protected override void GetError(int internalErrorCode, string internalErrorMessage, out string groupErrorCode, out string errorCode, out string errorMessage, out bool hasToInterrupt)
        {
            groupErrorCode = 33.ToString();
            errorCode = internalErrorCode.ToString();

            ErrorDescriptor tErrorDescriptor = errorresolver.GetErrorDescriptor(33, internalErrorCode, internalErrorMessage);

            GetErrorAux(tErrorDescriptor, out groupErrorCode, out errorCode, out errorMessage, out hasToInterrupt);
        }

        /// <summary>
        /// The state-message methods return fixed keys that all these services share rather than
        /// text specific to each service.
        /// </summary>
        protected override string GetNotStartedTransactionStateMessage()
        {
            return "ws_generic_NotStarted";
        }

        protected override string GetWrittingRequestStateMessage()
        {
            return "ws_generic_WrittingRequest";
        }

        protected override string GetWaitingForResponseStateMessage()
        {
            return "ws_generic_WaitingForResponse";
        }

        protected override string GetReadingResponseStateMessage()
        {
            return "ws_generic_ReadingResponse";
        }

        protected override string GetFinishedTransactionStateMessage()
        {
            return "ws_generic_Finished";
        }
    }

    /// <summary>
    /// Web service to check the simulator.
    /// </summary>
    public class CheckSimWS : SimFleetManagerWS
    {
        public CheckSimWS(ICerberus cerberus, ErrorResolver errorresolver, IConfiguration Configuration) : base(cerberus, errorresolver, Configuration)
        {
        }

        public CheckSimWS(System.Action<WSResult> responseTarget) : base(responseTarget)
        {
        }

        protected override string GetFakeRequestKey()
        {
            return "fakeCheckSimRequest";
        }

        protected override string GetFakeResponseKey()
        {
            return "fakeCheckSimResponse";
        }

        /// <summary>
        /// The request text is built by cerberus.
        /// </summary>
        protected override string WriteRequest()
        {
            return cerberus.WriteCheckSimRequest();
        }

        protected override bool CallInThread()
        {
            return false;
        }

        protected override string Request(string request)
        {
            // The argument is not passed on; the text is fetched again through GetRequest from WS.
            return cerberus.CheckSim(GetRequest());
        }

        protected override WSResult ReadResponse(string response)
        {
            // ReadCheckSimResponse parses the reply and returns the internal code. The message is
            // taken from cerberus only after parsing, the same order every ReadResponse here
            // follows.
            int internalReturnCode = cerberus.ReadCheckSimResponse(response);
            WSResult result = new WSResult(internalReturnCode, cerberus.GetReturnMessagefromCHECKSIM(), this);
            return result;
        }

        protected override string RequestSummary()
        {
            return String.Empty;
        }

        protected override string ResponseSummary()
        {
            // Queries cerberus four times on each call and joins the answers with labels.
            return "AUTHENTICATION: " + cerberus.GetAuthenticationType() + " BATCH:" + cerberus.isBatch() + " EXECUTE:" + cerberus.IsExecutionAllowed() + " UPDATE: " + cerberus.IsUpdateAllowed();
        }

        /// <summary>
        /// CheckSimWS and CheckSimLauncherWS share 5100. The hardware ID pair uses 5300, the serial
        /// number pair 5400 and the parameter check 5500.
        /// </summary>
        protected override int ErrorOffset()
        {
            return 5100;
        }

        /// <summary>
        /// Exposes the authentication type from cerberus to callers that hold this service.
        /// </summary>
        public AuthenticationType GetAuthenticationType()
        {
            return cerberus.GetAuthenticationType();
        }
    }

    /// <summary>
    /// Web service to check the simulator from the launcher.
    /// </summary>
    public class CheckSimLauncherWS : SimFleetManagerWS
    {
        public CheckSimLauncherWS(ICerberus cerberus, ErrorResolver errorresolver, IConfiguration Configuration) : base(cerberus, errorresolver, Configuration)
        {
        }

        public CheckSimLauncherWS(System.Action<WSResult> responseTarget) : base(responseTarget)
        {
        }

        /// <summary>
        /// Same mapping as the base GetError: group 33, with the outputs taken from the resolved
        /// descriptor.
        /// </summary>
        protected override void GetError(int internalErrorCode, string internalErrorMessage, out string groupErrorCode, out string errorCode, out string errorMessage, out bool hasToInterrupt)
        {
            groupErrorCode = 33.ToString();
            errorCode = internalErrorCode.ToString();

            ErrorDescriptor tErrorDescriptor = errorresolver.GetErrorDescriptor(33, internalErrorCode, internalErrorMessage);

            GetErrorAux(tErrorDescriptor, out groupErrorCode, out errorCode, out errorMessage, out hasToInterrupt);
        }

        protected override string GetFakeRequestKey()
        {
            return "fakeCheckSimLauncherRequest";
        }

        protected override string GetFakeResponseKey()
        {
            return "fakeCheckSimLauncherResponse";
        }

        /// <summary>
        /// Uses the launcher variant of the request builder, while Request makes the same CheckSim
        /// call as CheckSimWS.
        /// </summary>
        protected override string WriteRequest()
        {
            return cerberus.WriteCheckSimLauncherRequest();
        }

        protected override bool CallInThread()
        {
            return false;
        }

        protected override string Request(string request)
        {
            return cerberus.CheckSim(GetRequest());
        }

        protected override WSResult ReadResponse(string response)
        {
            // For a null or empty response, the service makes the CheckSim call itself and parses
            // that reply, so an empty string never reaches ReadCheckSimResponse.
            if (string.IsNullOrEmpty(response))
            {
                response = cerberus.CheckSim(GetRequest());
                //sino tenemos que llamar al servicio nosotros
            }

            int internalReturnCode = cerberus.ReadCheckSimResponse(response);
            WSResult result = new WSResult(internalReturnCode, cerberus.GetReturnMessagefromCHECKSIM(), this);
            return result;
        }

        protected override string RequestSummary()
        {
            return String.Empty;
        }

        protected override string ResponseSummary()
        {
            return "AUTHENTICATION: " + cerberus.GetAuthenticationType() + " BATCH:" + cerberus.isBatch() + " EXECUTE:" + cerberus.IsExecutionAllowed() + " UPDATE: " + cerberus.IsUpdateAllowed();
        }

        protected override int ErrorOffset()
        {
            return 5100;
        }

        public AuthenticationType GetAuthenticationType()
        {
            return cerberus.GetAuthenticationType();
        }
    }

    /// <summary>
    /// Hardware ID lookup for the launcher. It differs from GetHWIDWS only in overriding GetError
    /// with the same group-33 mapping the base already uses.
    /// </summary>
    public class GetHWIDLauncherWS : SimFleetManagerWS
    {
        public GetHWIDLauncherWS(ICerberus cerberus, ErrorResolver errorresolver, IConfiguration Configuration) : base(cerberus, errorresolver, Configuration)
        {
        }

        public GetHWIDLauncherWS(System.Action<WSResult> responseTarget) : base(responseTarget)
        {
        }

        protected override void GetError(int internalErrorCode, string internalErrorMessage, out string groupErrorCode, out string errorCode, out string errorMessage, out bool hasToInterrupt)
        {
            groupErrorCode = 33.ToString();
            errorCode = internalErrorCode.ToString();

            ErrorDescriptor tErrorDescriptor = errorresolver.GetErrorDescriptor(33, internalErrorCode, internalErrorMessage);

            GetErrorAux(tErrorDescriptor, out groupErrorCode, out errorCode, out errorMessage, out hasToInterrupt);
        }

        protected override string GetFakeRequestKey()
        {
            return "fakeGetHWIDRequest";
        }

        protected override string GetFakeResponseKey()
        {
            return "fakeGetHWIDResponse";
        }

        protected override string WriteRequest()
        {
            // No request body is built; this fixed text is returned, and Request does not use it.
            return "<Empty/>";
        }

        protected override bool CallInThread()
        {
            return false;
        }

        protected override string Request(string request)
        {
            // cerberus.GetHWID takes no arguments, so neither the request argument nor GetRequest
            // is used.
            return cerberus.GetHWID();
        }

        protected override WSResult ReadResponse(string response)
        {
            // Parses with ReadGetHWIDResponse, then takes the message from
            // GetReturnMessagefromHWID.
            int internalReturnCode = cerberus.ReadGetHWIDResponse(response);
            WSResult result = new WSResult(internalReturnCode, cerberus.GetReturnMessagefromHWID(), this);
            return result;
        }

        protected override string RequestSummary()
        {
            return String.Empty;
        }

        protected override string ResponseSummary()
        {
            // Goes through GetHWID, so the summary shows the same value that callers get.
            return "HWID:" + GetHWID();
        }

        /// <summary>
        /// Returns the hardware ID that cerberus reports through GetHWIDfromHWID.
        /// </summary>
        public string GetHWID()
        {
            return cerberus.GetHWIDfromHWID();
        }

        protected override int ErrorOffset()
        {
            return 5300;
        }

        public override bool IsError(int errorCode)
        {
            // Uses isOKNoActive instead of the base isOK, so any code the two cerberus checks
            // judge differently changes whether this call counts as an error.
            return !cerberus.isOKNoActive(errorCode);
        }
    }
    /// <summary>
    /// Same as GetHWIDLauncherWS except that GetError is inherited from the base. Both share the
    /// fake keys and the offset 5300.
    /// </summary>
    public class GetHWIDWS : SimFleetManagerWS
    {
        public GetHWIDWS(ICerberus cerberus, ErrorResolver errorresolver, IConfiguration Configuration) : base(cerberus, errorresolver, Configuration)
        {
        }

        public GetHWIDWS(System.Action<WSResult> responseTarget) : base(responseTarget)
        {
        }

        protected override string GetFakeRequestKey()
        {
            return "fakeGetHWIDRequest";
        }

        protected override string GetFakeResponseKey()
        {
            return "fakeGetHWIDResponse";
        }

        protected override string WriteRequest()
        {
            return "<Empty/>";
        }

        protected override bool CallInThread()
        {
            return false;
        }

        protected override string Request(string request)
        {
            return cerberus.GetHWID();
        }

        protected override WSResult ReadResponse(string response)
        {
            int internalReturnCode = cerberus.ReadGetHWIDResponse(response);
            WSResult result = new WSResult(internalReturnCode, cerberus.GetReturnMessagefromHWID(), this);
            return result;
        }

        protected override string RequestSummary()
        {
            return String.Empty;
        }

        protected override string ResponseSummary()
        {
            return "HWID:" + GetHWID();
        }

        public string GetHWID()
        {
            return cerberus.GetHWIDfromHWID();
        }

        protected override int ErrorOffset()
        {
            return 5300;
        }

        public override bool IsError(int errorCode)
        {
            return !cerberus.isOKNoActive(errorCode);
        }
    }

    /// <summary>
    /// Serial number lookup for the launcher. It matches GetSerialNumberWS apart from its GetError
    /// override, which repeats the base mapping.
    /// </summary>
    public class GetSerialNumberLauncherWS : SimFleetManagerWS
    {
        public GetSerialNumberLauncherWS(ICerberus cerberus, ErrorResolver errorresolver, IConfiguration Configuration) : base(cerberus, errorresolver, Configuration)
        {
        }

        public GetSerialNumberLauncherWS(System.Action<WSResult> responseTarget) : base(responseTarget)
        {
        }

        protected override void GetError(int internalErrorCode, string internalErrorMessage, out string groupErrorCode, out string errorCode, out string errorMessage, out bool hasToInterrupt)
        {
            groupErrorCode = 33.ToString();
            errorCode = internalErrorCode.ToString();

            ErrorDescriptor tErrorDescriptor = errorresolver.GetErrorDescriptor(33, internalErrorCode, internalErrorMessage);

            GetErrorAux(tErrorDescriptor, out groupErrorCode, out errorCode, out errorMessage, out hasToInterrupt);
        }

        protected override string GetFakeRequestKey()
        {
            return "fakeGetSerialNumberRequest";
        }

        protected override string GetFakeResponseKey()
        {
            return "fakeGetSerialNumberResponse";
        }

        protected override string WriteRequest()
        {
            return "<Empty/>";
        }

        protected override bool CallInThread()
        {
            return false;
        }

        protected override string Request(string request)
        {
            // cerberus.GetSerial takes no input, so the "<Empty/>" request text is never sent.
            return cerberus.GetSerial();
        }

        protected override WSResult ReadResponse(string response)
        {
            // Parses with ReadGetSerialNumberResponse, then reads the message from
            // GetReturnMessagefromSerialNumber.
            int internalReturnCode = cerberus.ReadGetSerialNumberResponse(response);
            WSResult result = new WSResult(internalReturnCode, cerberus.GetReturnMessagefromSerialNumber(), this);
            return result;
        }

        protected override string RequestSummary()
        {
            return String.Empty;
        }

        protected override string ResponseSummary()
        {
            // Reads the serial from cerberus through GetSerialNumberfromSerialNumber each time it
            // is called.
            return "SERIAL: " + cerberus.GetSerialNumberfromSerialNumber();
        }

        protected override int ErrorOffset()
        {
            return 5400;
        }

        public override bool IsError(int errorCode)
        {
            return !cerberus.isOKNoActive(errorCode);
        }
    }
    /// <summary>
    /// Both serial services share the fake keys, the offset 5400 and the isOKNoActive error test.
    /// </summary>
    public class GetSerialNumberWS : SimFleetManagerWS
    {
        public GetSerialNumberWS(ICerberus cerberus, ErrorResolver errorresolver, IConfiguration Configuration) : base(cerberus, errorresolver, Configuration)
        {
        }

        public GetSerialNumberWS(System.Action<WSResult> responseTarget) : base(responseTarget)
        {
        }

        protected override string GetFakeRequestKey()
        {
            return "fakeGetSerialNumberRequest";
        }

        protected override string GetFakeResponseKey()
        {
            return "fakeGetSerialNumberResponse";
        }

        protected override string WriteRequest()
        {
            return "<Empty/>";
        }

        protected override bool CallInThread()
        {
            return false;
        }

        protected override string Request(string request)
        {
            return cerberus.GetSerial();
        }

        protected override WSResult ReadResponse(string response)
        {
            int internalReturnCode = cerberus.ReadGetSerialNumberResponse(response);
            WSResult result = new WSResult(internalReturnCode, cerberus.GetReturnMessagefromSerialNumber(), this);
            return result;
        }

        protected override string RequestSummary()
        {
            return String.Empty;
        }

        protected override string ResponseSummary()
        {
            return "SERIAL: " + cerberus.GetSerialNumberfromSerialNumber();
        }

        protected override int ErrorOffset()
        {
            return 5400;
        }

        public override bool IsError(int errorCode)
        {
            return !cerberus.isOKNoActive(errorCode);
        }
    }

    /// <summary>
    /// Checks parameters through JALTALORDiagnosticTool instead of cerberus. Both fake keys are empty
    /// strings.
    /// </summary>
    public class CheckParametersWS : SimFleetManagerWS
    {
        public CheckParametersWS(ICerberus cerberus, ErrorResolver errorresolver, IConfiguration Configuration) : base(cerberus, errorresolver, Configuration)
        {
        }

        public CheckParametersWS(System.Action<WSResult> responseTarget) : base(responseTarget)
        {
        }

        /// <summary>
        /// Returns String.Empty for both keys, unlike the other services, which name their fake
        /// entries.
        /// </summary>
        protected override string GetFakeRequestKey()
        {
            return String.Empty;
        }

        protected override string GetFakeResponseKey()
        {
            return String.Empty;
        }

        protected override string WriteRequest()
        {
            return "<Empty/>";
        }

        protected override bool CallInThread()
        {
            return false;
        }

        protected override string Request(string request)
        {
            // checkParameters returns a native pointer. Marshal.PtrToStringAnsi copies the ANSI
            // text it points to into a managed string, and returns null if the pointer is zero.
            return Marshal.PtrToStringAnsi(JALTALORDiagnosticTool.checkParameters());
        }

        protected override WSResult ReadResponse(string response)
        {
            // The response is parsed by JALTALORDiagnosticTool rather than cerberus.
            int internalReturnCode = JALTALORDiagnosticTool.ReadCheckParametersResponse(response);
            // The only result in these services built without a message argument.
            WSResult result = new WSResult(internalReturnCode, this);
            return result;
        }

        protected override string RequestSummary()
        {
            return String.Empty;
        }

        protected override string ResponseSummary()
        {
            return String.Empty;
        }

        protected override int ErrorOffset()
        {
            return 5500;
        }

        public override bool IsError(int errorCode)
        {
            // Codes are judged by cerberus.isOKNoActive, so cerberus must be set even though the
            // request goes to JALTALORDiagnosticTool.
            return !cerberus.isOKNoActive(errorCode);
        }
    } 
}
