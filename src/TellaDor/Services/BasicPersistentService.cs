/*
 * Appends telemetry lines to a text file. Zenject calls Initialize after injection; it reads the
 * telemetry folder from the configuration, opens a file named after the start time in append mode,
 * marks the service ready and raises OnServiceReady. WriteTrace writes each item's
 * PersistentRepresentation as one line, and Dispose flushes and closes the file. WriteTrace needs
 * Initialize to have opened the file first. The scene hooks do nothing.
 */
using System.IO;
using UnityEngine;
using Zenject;


using System;

namespace TellaDor.Services
{
	public class BasicPersistentService : IPersistentService {
		private bool m_IsServiceReady = false; 
        private StreamWriter file;
        [Inject]
        private TellaDor.Configuration.IConfiguration configuration;

        public const string SERVICE_NAME = "BasicPersistentService";
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        private string m_ServiceName = SERVICE_NAME;
        public string ServiceName {
			get {
				if (string.IsNullOrEmpty(m_ServiceName)) m_ServiceName = this.GetType().ToString();
				return m_ServiceName;
			}
		}

		public bool IsServiceReady {
			get {
				return m_IsServiceReady;
			}
		}

        public void WriteTrace(IPersistent data)
        {
            Debug.Log("writting line: "+ data.PersistentRepresentation);
            // StreamWriter buffers its output, so lines may not reach disk until Dispose flushes
            // the file.
            file.WriteLine(data.PersistentRepresentation);
        }

        public void Dispose()
        {
            Debug.Log("Dispose " + ServiceName);
            // The file is null if Initialize never ran or failed before opening it.
            if (file != null)
            {
                file.Flush();
                file.Close();
            }
        }

		/// <summary>
		/// Zenject calls this after field injection, so the configuration is already set when it is
		/// read.
		/// </summary>
		[Inject]
		public void Initialize() {
			Debug.Log("Initialize "+ ServiceName);
			try {
				// Once the service is ready, any further call is a no-op, so a second file is
				// never opened.
				if (!m_IsServiceReady) {
                    DateTime processStartTime = System.DateTime.Now;
                    string telemetryPath;
                    configuration.TryGetValue("Configuration_TelemetryPath", out telemetryPath);
                    // The format gives 18 digits (year, month, day, hour, minute, second and
                    // ten-thousandths of a second), so runs started in different ten-thousandths
                    // of a second write to different files.
                    string logFilePath = telemetryPath  + "/Telemetry_" + string.Format("{0:yyyyMMddHHmmssffff}", processStartTime) + ".txt";
                    Debug.Log("Try to open persistent file in " + logFilePath);
                    // Passing true opens the file in append mode, so an existing file with the
                    // same name is extended rather than overwritten.
                    file = new StreamWriter(logFilePath, true);


                    Debug.Log("Service Ready: " + ServiceName);
					m_IsServiceReady = true;
					if (OnServiceReady != null) OnServiceReady(this);
				}
			} catch (Exception ex) {
				Debug.LogException(ex);
				Debug.LogError("Error initializing service "+ ServiceName);
			}
			
		}

		#region ISceneService implementation
		public void InitializeInScene(IExerciseConfiguration exerciseConfiguration) {
			
		}

		public void OnExerciseEndInScene() {
			
		}

		public void FinalizeInScene() {
			
		}
		#endregion
	}
}
