/*
 * Fourth tutorial step. It notes whether a line was erased, and once eraser mode turns off it
 * advances to step five or returns to step three.
 */
using UnityEngine;
using UniRx;

public class Tutorial04 : MonoBehaviour {

	/// <summary>
	/// Once set, this stays true for the object's lifetime.
	/// </summary>
	bool erased;

	/// <summary>
	/// Doesn't proceed until player erases the line
	/// </summary>
	void OnEnable()
	{
		

		MessageBroker.Default.Receive<Message> ().Where (msg => msg.id == "Line Erased").Subscribe (_ => {

			erased = true;

		}).AddTo (this);
	}

	void Update()
	{
		if (!GameObject.FindGameObjectWithTag("Player").GetComponent<DrawingScript>().eraserModeProp) {

			if(erased)
				MessageBroker.Default.Publish(Message.Create("InstantiateTutorial","Tutorial05"));
			else
				MessageBroker.Default.Publish(Message.Create("InstantiateTutorial","Tutorial03"));
		}
	}

}
