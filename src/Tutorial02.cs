/*
 * Second tutorial step. The first line to report a mass calculation advances it to step three, and
 * leaving draw mode with no dots drawn returns to step one.
 */
using UnityEngine;
using UniRx;

public class Tutorial02 : MonoBehaviour {


	/// <summary>
	/// Waits for the line to be created
	/// </summary>
	void OnEnable()
	{

		MessageBroker.Default.Receive<Message> ().Where (msg => msg.id == "MassCalculated").Subscribe (_ => {


			MessageBroker.Default.Publish(Message.Create("InstantiateTutorial","Tutorial03"));

		}).AddTo (this);
	}

	void Update()
	{

		if (!GameObject.FindGameObjectWithTag("Player").GetComponent<DrawingScript>().drawmodeProp) {
			// Leaving draw mode while dots remain keeps this step waiting.
			if(GameObject.FindGameObjectsWithTag("Dot").Length==0)	
				MessageBroker.Default.Publish(Message.Create("InstantiateTutorial","Tutorial01"));
		}
	}

}
