using UnityEngine;

public class Lever : MonoBehaviour {

	public int lever_id;
	private bool leverOn;
	
	/// <summary>
	///Turns levers on and causes certain actions( eg. opening trap doors, turning wheels)
	///To happen for the objects linked to this lever.
	/// </summary>
	/// <param name="col">The object of another collider that this object has touched.</param> 
	
	private void OnTriggerEnter2D(Collider2D col)
	{
		// Fires once. leverOn blocks any later touch.
		if (col.tag == "Player" && !leverOn)
		{
			// Every trap door and wheel sharing lever_id reacts. No match does nothing.
			TrapDoor[] trapdoors = FindObjectsOfType<TrapDoor>();
			foreach (TrapDoor trapdoor in trapdoors)
			{
				if (lever_id == trapdoor.trapDoorID)
				{
					trapdoor.Action();
				}
			}

			Wheel2[] wheels = FindObjectsOfType<Wheel2>();
			foreach (Wheel2 wheel in wheels)
			{
				if (lever_id == wheel.wheelID)
				{
					wheel.activated = true;
				}
			}
			Quaternion target = Quaternion.Euler(0, 0, 60);
			// Needs a child named "LeverHandle". The handle is set to 60 degrees, not rotated by
			// 60.
			transform.FindChild ("LeverHandle").localRotation = target;
			GetComponent<AudioSource>().Play();
			leverOn = true;
		}
	}
}
