using UnityEngine;
using UniRx;

public class LineForTutorial : MonoBehaviour {


	void OnEnable()
	{
		DrawingScript.Calculate += CalculateMass;

	}
	
	void OnDisable()
	{
		DrawingScript.Calculate -= CalculateMass;
		// Disabling the line, including when it is erased, is what Tutorial04 waits for.
		MessageBroker.Default.Publish( Message.Create("Line Erased", null));
	}
	/// <summary>
	/// Calculate Mass of the Line without regulating speed of lines containing dots
	/// </summary>
	void CalculateMass ()
	{
		// Published before the mass is set; Tutorial02 advances on this message.
		MessageBroker.Default.Publish(Message.Create("MassCalculated",null));
		int count=0;
		foreach(Transform child in transform)
		{
			if(child.tag=="Dot")
				count++;
		}
		// Mass is 0.05 per Dot child, so 20 dots give a mass of 1.
		if(GetComponent<Rigidbody2D>()!=null)
			GetComponent<Rigidbody2D>().mass = count*.05f;
	}

}
