/*
 * Publishes a message on the shared broker when the pointer goes down and again when it goes up,
 * carrying this object's name so listeners can tell buttons apart.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;

public class GameUIButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	#region IPointerDownHandler implementation

	public void OnPointerDown (PointerEventData data)
	{
		MessageBroker.Default.Publish(Message.Create("UIButtonPressed", this.name));
	}

	#endregion
	#region IPointerUpHandler implementation

	public void OnPointerUp (PointerEventData data)
	{
		MessageBroker.Default.Publish(Message.Create("UIButtonReleased", this.name));
	}
	#endregion
}
