/*
 * Counts cheat-button taps and, on check, runs the action numbered by the count: 1 toggles debug
 * mode, 2 shows the debug log and 3 deletes saved preferences. Both receivers do nothing unless
 * cheats are on. Off a device cheats are always on; on a device they are on only while it is held
 * upside down.
 */
using UnityEngine;

//this script should be added to a permanent game object, like ManagerObject
//broadcast message to activate these cheat features
public class CheatCodeManager : MonoBehaviour{

	public bool isCheatOn{
		get{
			return !Configuration.isDevice()
						||
						Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown;
		}
	}

	// initialized at zero
	private int currentCheatCode;
	
	public int CurrentCheatCode{
		get{
			return currentCheatCode;
		}
	}



	public int CompareTo(object other){
		return -1;	
	}
	
	private void OnCheatButtonCount() {
		if(isCheatOn) {
			currentCheatCode++; 
			Debugger.Log("cheat code: "+currentCheatCode);
		}
	}
	
	private void OnCheatButtonCheck() {
		if(isCheatOn) {
			CheckCheatCodeInput();
			// The count is cleared after every check, whether or not it matched an action.
			currentCheatCode = 0;
		}
	}	
	
	private void CheckCheatCodeInput(){
		
		bool valid = false;
		switch(currentCheatCode){
			case  1: //toggle debugging
				ActivateDebugging();
				valid = true;
				break;
			case  2: //show log info
				ShowLogInfo();
				valid = true;
				break;
			case  3: //clear user prefs
				DeleteUserPrefs();
				valid = true;
				break;
			default:
				valid = false;
				break;
		}
		
		if(valid){
			Debugger.Log("CHEAT: "+currentCheatCode);
			this.SendMessage("OnCheatModeActivated", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void ActivateDebugging(){
		Configuration.DebugString = "DEBUG MODE";
		Configuration.isDebugging = !Configuration.isDebugging;
		
	}
	
	private void ShowLogInfo(){
		Configuration.DebugString = Configuration.DebugLogString;
		Configuration.isDebugging = !Configuration.isDebugging;
	}
	
	private void DeleteUserPrefs(){
		// While debugging is on, a count of 3 only turns it off; preferences are deleted only when
		// debugging is off.
		if(Configuration.isDebugging == false){
			Configuration.DebugString = "All user progress deleted!!!";
			Configuration.isDebugging = true;
			PlayerPrefs.DeleteAll();
			ViewManager.getInstance().LoadSplash();
		}
		else
			Configuration.isDebugging = false;
	}

}
