/*
 * Call drives a fixed sequence that subclasses fill in through the abstract members: Init, then
 * the enabled check, then request, transport and response parsing, each step setting StateMessage
 * first so an observer sees which step is running. Any exception in the try block becomes a result
 * with code -1 and the exception's message, and every negative or IsError code is then mapped
 * through GetError with ErrorOffset added. The result is logged, passed to the optional response
 * target and returned.
 */
using System;
using System.Threading.Tasks;
using TellaDor.Configuration;
using UnityEngine;

namespace TellaDor.Services.Simfleet
{
    /// <summary>
    /// One web-service transaction: write the request, send it, read the response and map an
    /// error code to its error. StateMessage holds the localisation key of the current step. With
    /// web services disabled (Configuration_EnableWebServices below 1) nothing is sent, and the
    /// request and response are the configuration's values under the fake keys.
    /// </summary>
    public abstract class WS
    {
        private readonly Action<WSResult> responseTarget;
        private string request;

        protected IConfiguration Configuration { get; set; }

        public string StateMessage { get; private set; }
        public WSResult Result { get; private set; }

        /// <summary>
        /// With this constructor there is no response target, so Call only returns the result.
        /// </summary>
        protected WS() { }

        protected WS(Action<WSResult> responseTarget)
        {
            this.responseTarget = responseTarget;
        }

        /// <summary>
        /// Runs the whole transaction and hands the result to the response target given at
        /// construction.
        /// </summary>
        public WSResult Call()
        {
            Init();
            StateMessage = GetNotStartedTransactionStateMessage();
            // Init and IsEnabled run outside the try block, so an exception from either leaves
            // Call with no result.
            bool enabled = IsEnabled();
            try
            {
                StateMessage = GetWrittingRequestStateMessage();
                request = enabled ? WriteRequest() : FakeValue(GetFakeRequestKey());

                StateMessage = GetWaitingForResponseStateMessage();
                // With CallInThread true, Request runs on a thread-pool task but .Result still
                // blocks the caller until it ends, and a failure arrives wrapped in an
                // AggregateException whose message becomes the result's.
                string response = !enabled ? FakeValue(GetFakeResponseKey())
                    : CallInThread() ? Task.Run(() => Request(request)).Result
                    : Request(request);

                StateMessage = GetReadingResponseStateMessage();
                Result = ReadResponse(response);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Result = new WSResult(-1, e.Message, this);
            }

            if (Result.ReturnCode < 0 || IsError(Result.ReturnCode))
            {
                // The offset shifts the code before mapping: with ErrorOffset 1000, the -1 of a
                // caught exception is passed as 999.
                GetError(Result.ReturnCode + ErrorOffset(), Result.Message, out string group, out string code, out string message, out bool interrupt);
                Result.SetError(group, code, message, interrupt);
            }
            StateMessage = GetFinishedTransactionStateMessage();
            Debug.Log(GetType().Name + " " + Result + " " + RequestSummary() + " " + ResponseSummary());
            responseTarget?.Invoke(Result);
            return Result;
        }

        protected string GetRequest()
        {
            return request;
        }

        protected int GetEnableWebServicesLevel()
        {
            // Falls back to level 1 when there is no configuration or no such key.
            return Configuration != null && Configuration.TryGetValue("Configuration_EnableWebServices", out int level) ? level : 1;
        }

        private string FakeValue(string key)
        {
            // A missing configuration or key gives an empty request or response rather than an
            // exception.
            return Configuration != null && Configuration.TryGetValue(key, out string value) ? value : string.Empty;
        }

        protected abstract void Init();
        protected abstract bool IsEnabled();
        public abstract bool IsError(int errorCode);
        protected abstract void GetError(int internalErrorCode, string internalErrorMessage, out string groupErrorCode, out string errorCode, out string errorMessage, out bool hasToInterrupt);
        protected abstract string GetNotStartedTransactionStateMessage();
        protected abstract string GetWrittingRequestStateMessage();
        protected abstract string GetWaitingForResponseStateMessage();
        protected abstract string GetReadingResponseStateMessage();
        protected abstract string GetFinishedTransactionStateMessage();
        protected abstract string GetFakeRequestKey();
        protected abstract string GetFakeResponseKey();
        protected abstract string WriteRequest();
        protected abstract bool CallInThread();
        protected abstract string Request(string request);
        protected abstract WSResult ReadResponse(string response);
        protected abstract string RequestSummary();
        protected abstract string ResponseSummary();
        protected abstract int ErrorOffset();
    }
}
