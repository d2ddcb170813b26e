/*
 * Story action that points the main camera's CameraSmoothFollow2D at either the player or a named
 * scene object, and it runs at once. In both cases a child named CameraFocus under the target's
 * root transform is preferred, and the target's own transform is used when that child is absent.
 * If the player or the named object is not found, the camera keeps its current target.
 */
using UnityEngine;
using TorvoLor.Framework;

[NodeCategory("Scene")]
public class CameraAction : IStoryCrafterAction, IStoryCrafterInstantAction 
{ 
	public enum CameraActionType
	{
		Player,
		Object
	}

	public void Execute(StoryItem storyItem)
	{
		// The key picks the mode without regard to case, so "object" and "OBJECT" both select
		// Object; any key TypeFromString cannot parse falls back to Player.
		CameraActionType type = TypeFromString(storyItem.key);
		switch (type) {
		case CameraActionType.Player :
			CameraOnPlayer();
			break;
		case CameraActionType.Object :
			// In Object mode the content holds the scene object name that is passed to
			// GameObject.Find.
			CameraOnObject(storyItem.content);
			break;
		}
	}

	static void CameraOnPlayer()
	{
		GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
		if (playerObject != null) {
			Transform cameraFocus = playerObject.transform.root.FindChild("CameraFocus");
			if (cameraFocus != null) {	
				Camera.main.GetComponent<CameraSmoothFollow2D>().target = cameraFocus;					
			} else {					
				Camera.main.GetComponent<CameraSmoothFollow2D>().target = playerObject.transform;
			}
		} 
	}

	static void CameraOnObject(string objectName)
	{
		GameObject destinationObject = GameObject.Find(objectName);
		if (destinationObject != null) {			
			Transform cameraFocus = destinationObject.transform.root.FindChild("CameraFocus");
			if (cameraFocus != null) {	
				Camera.main.GetComponent<CameraSmoothFollow2D>().target = cameraFocus;	
			} else {		
				Camera.main.GetComponent<CameraSmoothFollow2D>().target = destinationObject.transform;
			}
		}
	}

	public static CameraActionType TypeFromString(string typeName)
	{
		try {
			// Enum.Parse throws on a null, empty or unknown name, and the catch turns every such
			// case into Player.
			return (CameraActionType) System.Enum.Parse(typeof(CameraActionType), typeName, true);
		} catch {
			return CameraActionType.Player;		
		}  
	}
}
