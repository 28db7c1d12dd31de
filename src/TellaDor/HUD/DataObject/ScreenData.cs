/*
 * Data objects for HUD screens: an abstract ScriptableObject base and two subclasses, each holding
 * a student flag, an FSM event name and a string container name set through its constructor.
 */
using UnityEngine;

namespace TellaDor.HUD.DataObject
{
	public abstract class ScreenData : ScriptableObject, IScreenData
	{
	}
	
	public class CPFScreenData : ScreenData
	{
		public bool IsStudent;
		public string CpfReadFsmEventName { get; set; }
		public string CpfStringContainer { get; set; }
		
		public CPFScreenData(string cpfReadFsmEventName, string cpfStringContainer)
		{
			CpfReadFsmEventName = cpfReadFsmEventName;
			CpfStringContainer = cpfStringContainer;
		}
	}
	
	public class InfoScreenData : ScreenData
	{
		public bool IsStudent;	
		public string InfoReadFsmEventName { get; set; }
		public string InfoStringContainer { get; set; }
		
		public InfoScreenData(string infoReadFsmEventName, string infoStringContainer)
		{
			InfoReadFsmEventName = infoReadFsmEventName;
			InfoStringContainer = infoStringContainer;
		}
	}
}
