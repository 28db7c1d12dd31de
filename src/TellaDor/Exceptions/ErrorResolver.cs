/*
 * Reads error descriptions from an XML file once, at construction, into a dictionary keyed
 * "group_error", and answers lookups from it. GetErrorDescriptor returns the stored entry, a copy
 * carrying the caller's exception message for placeholder entries, or a generic fallback for
 * unknown keys.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

namespace TellaDor.Exceptions
{
    /// <summary>
    /// One entry of the errors file: every property maps to an XML attribute except the technical
    /// text, which is a child element.
    /// </summary>
    public class ErrorDescriptor
    {
        public ErrorDescriptor() { } // NECESARIO PARA SERIALIZACIN XML

        public ErrorDescriptor(int groupCode, string errorCode, string errorMessage, string techMessage, bool mustLog, bool mustInterrupExecution)
        {
            GroupCode = groupCode;
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
            TechMessage = techMessage;
            MustLog = mustLog;
            MustInterrupExecution = mustInterrupExecution;
            // HiddenError is not a constructor parameter, so code copying a descriptor has to set
            // it itself, as GetErrorDescriptor does.
            HiddenError = false;
        }

        [XmlAttribute("group")]
        public int GroupCode { get; set; }

        [XmlAttribute("error")]
        public string ErrorCode { get; set; }

        [XmlAttribute("message")]
        public string ErrorMessage { get; set; }

        [XmlElement("technical")]
        public string TechMessage { get; set; }

        [XmlAttribute("log")]
        public bool MustLog { get; set; }

        [XmlAttribute("interrupt")]
        public bool MustInterrupExecution { get; set; }

        [XmlAttribute("hidden")]
        public bool HiddenError { get; set; }
    }

    public class ErrorResolver
    {
        private const string ERROR_ROOT_NODE_NAME = "ErrorDescriptions";

        /// <summary>
        /// Filled once by the constructor and not changed afterwards, so every lookup of a key
        /// returns the same descriptor instance.
        /// </summary>
        private readonly Dictionary<string, ErrorDescriptor> errors;

        public ErrorResolver()
        {
            errors = Load(GetErrorDataPath());
        }

        public ErrorDescriptor GetErrorDescriptor(int group, int error, string exceptionMessage)
        {
            // Group 20, error 1 gives "20_1"; since ErrorCode is read as text, an entry written as
            // error="01" is keyed "20_01" and never matches.
            var key = group + "_" + error;
            return GetErrorDescriptor(key, exceptionMessage);
        }

        public ErrorDescriptor GetErrorDescriptor(string key, string exceptionMessage)
        {
            if (errors.ContainsKey(key))
            {
                var descriptor = errors[key];
                // This literal placeholder marks entries whose user message comes from the
                // exception itself.
                if (descriptor.ErrorMessage.Equals(@"{returnMessage}"))
                {
                    // A new descriptor is returned so the cached entry keeps its placeholder for
                    // later calls.
                    return new ErrorDescriptor(descriptor.GroupCode, descriptor.ErrorCode, exceptionMessage, descriptor.TechMessage, descriptor.MustLog, descriptor.MustInterrupExecution) { HiddenError = descriptor.HiddenError };
                }

                return descriptor;
            }

            // Unknown keys get group 0, code "0", a fixed message, the exception text as technical
            // text, logging on and no interruption.
            return new ErrorDescriptor(0, "0", "Error description not found in errors file", exceptionMessage, true, false);
        }

        private string GetErrorDataPath()
        {
            string platformDataPath = string.Empty;
            string subPath = @"/configuration/errors/error_codes.xml";

            // Application.dataPath can throw ArgumentException when read inside a constructor in a
            // development build; the error is then logged and a fixed folder is used instead.
            try
            {
                platformDataPath = Application.dataPath;
            }
            catch (ArgumentException e)
            {
                string hardCodedPath = @"D:/Users/DevUser/Desktop/Test Build/Output_Data";
                platformDataPath = hardCodedPath;

                Debug.LogError(e.Message);
                Debug.LogError("Application.dataPath can not be used in a development build inside a constructor. Hardcoded datapath: " + platformDataPath + " will be used. Change this value in JALTALORLogger.GetErrorDataPath() if necessary");
            }

            // With a data folder ".../Output_Data" the file read is
            // ".../Output_Data/configuration/errors/error_codes.xml".
            return platformDataPath + subPath;
        }

        private Dictionary<string, ErrorDescriptor> Load(string path)
        {
            // A missing file makes FileStream throw, which makes the ErrorResolver constructor
            // fail.
            FileStream file = new FileStream(path, FileMode.Open);
            // The root element must be ErrorDescriptions, holding the descriptor elements as an
            // array.
            XmlSerializer ser = new XmlSerializer(typeof(ErrorDescriptor[]), new XmlRootAttribute { ElementName = ERROR_ROOT_NODE_NAME});
            // DTD processing is prohibited and no resolver is set, so no external resource is
            // fetched and a document carrying a DTD fails to load.
            XmlReader reader = XmlReader.Create(file, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });

            // ToDictionary throws ArgumentException when two entries share a group and error code.
            var errors = ((ErrorDescriptor[]) ser.Deserialize(reader)).ToDictionary(item => item.GroupCode + "_" + item.ErrorCode, item => item);
            file.Close();

            return errors;
        }
    }
}
