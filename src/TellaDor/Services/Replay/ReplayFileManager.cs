/*
 * Opens a replay file and reads its header in a fixed order: an Int32 version, then an optional
 * session block marked by the tag -3, then the exercise configuration with its parameters. When
 * the path contains "smkrz", the file is first unpacked with lzma into the temp directory and read
 * from there. Each public reader either closes the file at once or keeps it open, with Reader
 * placed after the header where the object data starts. The private read steps share one stream
 * position, so they must run in the order above.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TellaDor.Exceptions;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Replay
{
	public class ReplayFileManager
	{

		private FileStream stream;
		public bool IsOpen { get; private set; }
		public BinaryReader Reader { get; private set; }
		public ReplayVersion Version {get;private set;}
		public SessionInfo Session { get; private set; }
		public ReplayExercise Exercise { get; private set; }

		[Inject]
		private IErrorHandler errorHandler;

		public Action OnSessionInfoLoaded;

		/// <summary>
		/// Any file already open is closed first, so one manager holds one file at a time.
		/// </summary>
		private bool OpenFile(string file)
		{
			if (IsOpen)
				CloseFile();
			openFile = string.Empty;
			if (file.Contains("smkrz"))
			{
				var temp = Path.GetTempPath();
				var replayFileIndex = file.LastIndexOf("\\");
				if (replayFileIndex == -1) replayFileIndex = file.LastIndexOf("/");
				// The substring starts at the separator and stops one character short, so
				// C:\r\a.smkrz unpacks to the temp path plus \a.smkr. The path needs a / or \
				// separator.
				temp += file.Substring(replayFileIndex, file.Length - replayFileIndex-1);

				// A result of 1 means the unpack worked; any other code is logged and the open
				// fails.
				var result = lzma.LzmaUtilDecode(file, temp);
				if (result != 1)
				{
					Debug.LogError(string.Format("Cannot Open Replay File: {0}. ErrorCode {1}", file, result));
					return false;
				}
				file = temp;
				openFile = temp;
			}
			// FileMode.Open throws FileNotFoundException when the file is absent.
			stream = new FileStream(file, FileMode.Open);
			Reader = new BinaryReader(stream);
			IsOpen = true;
			// CloseFile deletes openFile, which is set only for an unpacked copy, so an
			// uncompressed file is never deleted.
			return true;
		}

		public bool ReadVersionAndClose(string path, out ReplayVersion version)
		{
			if (!OpenFile(path))
			{
				version = ReplayVersion.v0;
				return false;
			}
			version = ReadVersion();
			CloseFile();
			return true;
		}

		/// <summary>
		/// Any exception while reading gives an empty SessionInfo and false.
		/// </summary>
		public bool ReadHeaderAndClose(string path, out SessionInfo sessionInfo)
		{
			if (!OpenFile(path))
			{
				sessionInfo = new SessionInfo();
				return false;
			}

			try
			{
				ReadVersion();
				sessionInfo = ReadSessionInfo();
				CloseFile();
			}
			catch
			{
				sessionInfo = new SessionInfo();
				return false;
			}
			return true;
		}

		public bool ReadExerciseConfigurationAndClose(string path, out ReplayExercise exercise)
		{
			if (!OpenFile(path))
			{
				exercise = new ReplayExercise();
				return false;
			}
			ReadVersion();
			ReadSessionInfo();
			exercise = ReadExerciseConfiguration();
			CloseFile();
			return true;
		}

		/// <summary>
		/// Version and Session are stored before OnSessionInfoLoaded fires, so its handlers can
		/// read them. The exercise is only returned here, not stored in Exercise.
		/// </summary>
		public bool ReadExerciseConfigurationAndKeepOpen(string path, out ReplayExercise exercise)
		{
			if (!OpenFile(path))
			{
				exercise = new ReplayExercise();
				return false;
			}
			Version = ReadVersion();
			Session = ReadSessionInfo();
			OnSessionInfoLoaded?.Invoke();
			exercise = ReadExerciseConfiguration();
			return true;
		}

		public bool ReadTopFileInformationAndClose(string path, out ReplayTopInformation top)
		{
			top = new ReplayTopInformation();
			if (!OpenFile(path)) return false;
			top.version = ReadVersion();
			top.header = ReadSessionInfo();
			top.exercise = ReadExerciseConfiguration();
			CloseFile();
			return true;
		}

		/// <summary>
		/// Reads past the whole header and stores it in Version, Session and Exercise, leaving
		/// Reader at the first byte of object data.
		/// </summary>
		public bool SetReaderToObjectsAndKeepOpen(string path)
		{
			if (!OpenFile(path)) return false;
			Version = ReadVersion();
			Session = ReadSessionInfo();
			Exercise = ReadExerciseConfiguration();
			return true;
		}

		/// <summary>
		/// Deletes the unpacked copy of a compressed file from disk on close.
		/// </summary>
		public void CloseFile()
		{
			if (!IsOpen) return;
			Session = null;
			// ReplayExercise is a struct, so Destroy runs on a copy taken from the property. The
			// shared parameter dictionary is cleared, while the stored Exercise keeps its
			// references.
			Exercise.Destroy();
			Reader.Close();
			stream.Close();
			if (openFile != string.Empty)
				File.Delete(openFile);
			IsOpen = false;
			return;
		}

		private ReplayVersion ReadVersion()
		{
			return (ReplayVersion)Reader.ReadInt32();
		}

		/// <summary>
		/// Peeks at an Int32 tag. When the tag is not -3, the stream moves back so those bytes are
		/// read as exercise data, and an empty SessionInfo is returned. Otherwise five strings
		/// follow.
		/// </summary>
		private SessionInfo ReadSessionInfo()
		{
			var position = stream.Position;
			var tag = Reader.ReadInt32();
			if (tag != -3)
			{
				stream.Position = position;
				return new SessionInfo();
			}
			return new SessionInfo(Reader.ReadString(), Reader.ReadString(), Reader.ReadString(), Reader.ReadString(), Reader.ReadString());

		}

		/// <summary>
		/// Layout: template id, configuration id, title, description, an Int16 count, then that
		/// many key and value string pairs. A repeated key keeps its last value, and a count of
		/// zero or less reads no pairs.
		/// </summary>
		private ReplayExercise ReadExerciseConfiguration()
		{
			IExerciseTemplate template = new ExerciseTemplate();
			template.Id = Reader.ReadString();
			var config = new ExerciseConfiguration(template);
			config.Id = Reader.ReadString();
			config.Title = Reader.ReadString();
			config.Description = Reader.ReadString();
			var paramsCount = Reader.ReadInt16();
			Dictionary<string, string> extraInfo = new Dictionary<string, string>();
			for (int i = 0; i < paramsCount; i++)
			{
				var key = Reader.ReadString();
				var value = Reader.ReadString();
				extraInfo[key] = value;
			}
			return new ReplayExercise(config, extraInfo);
		}

		static public bool Exists(string path)
		{
			return File.Exists(path);
		}
		/// <summary>
		/// Holds the path of the unpacked temp copy while one is open, and is empty otherwise.
		/// </summary>
		string openFile = string.Empty;
	}

	/// <summary>
	/// Carries the exercise configuration and the parameter map read from a replay header.
	/// </summary>
	public struct ReplayExercise
	{
		public IExerciseConfiguration exerciseConfiguration;
		public Dictionary<string, string> ExerciseParams;

		public ReplayExercise(IExerciseConfiguration exerciseConfiguration, Dictionary<string, string> exerciseParams)
		{
			this.exerciseConfiguration = exerciseConfiguration;
			this.ExerciseParams = exerciseParams;
		}

		/// <summary>
		/// Clears the parameter dictionary itself, so every holder of that dictionary sees it
		/// emptied.
		/// </summary>
		public void Destroy()
		{
			exerciseConfiguration = null;
			if(ObjectUtil.IsNotNull(ExerciseParams))
				ExerciseParams.Clear();
			ExerciseParams = null;

		}
	}
}
