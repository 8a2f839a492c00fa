/*
 * A broker message. Subscribers filter on id, and data holds an optional payload, often null.
 */
using UnityEngine;

public class Message {

	public string id { get; private set; }
	public object data { get; private set; }

	public static Message Create(string id, object data)
	{
		return new Message() { id = id, data = data };
	}
}
