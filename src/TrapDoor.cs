using UnityEngine;

public class TrapDoor : MonoBehaviour {

	
	public int trapDoorID;
	
	/// <summary>
	/// Rotates the platform when called
	/// </summary>
	public void Action()
	{
		// Sets an absolute rotation, so calling Action again changes nothing.
		Quaternion target = Quaternion.Euler(new Vector3 (0,0,-90));
		transform.localRotation = target;
	}
	
}
