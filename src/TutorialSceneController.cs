/*
 * Runs the tutorial scene. It listens for InstantiateTutorial messages and swaps the named step
 * prefab from Resources/Tutorials into a container, and the restart button reloads the current
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.SceneManagement;

public class TutorialSceneController : MonoBehaviour {

	public Button startAgain;
	public RectTransform tutorialContainer;

	void OnEnable()
	{


		// The steps' WaitForSeconds blinking runs on scaled time, so the scale is set back to
		// normal here.
		Time.timeScale = 1;
		
		MessageBroker.Default.Receive<Message>().Where(msg =>msg.id == "InstantiateTutorial").Subscribe(msg =>{
			OnMessage(msg);
		}).AddTo(this);
	}
	
	void Start ()
	{

		startAgain.OnClickAsObservable ().Subscribe (_ => {

			SceneManager.LoadScene(SceneManager.GetActiveScene().name);

		}).AddTo(this);

	}
	
	
	void OnMessage ( Message msg )
	{
		if(msg.id == "InstantiateTutorial")
		{
			string tutorial = (string)msg.data;
			
			
			InstantiateTutorial(tutorial);
		}
		
		
	}

	/// <summary>
	/// Instantiates the tutorial.
	/// </summary>
	/// <param name="tutorial">Tutorial.</param>
	void InstantiateTutorial(string tutorial)
	{
		// Clearing the container keeps a single step. Destroy takes effect at frame end, so the
		// old and new steps briefly coexist.
		foreach (Transform child in tutorialContainer.transform) {
			
			Destroy(child.gameObject);
			
		}
		
		GameObject tut = Instantiate (Resources.Load ("Tutorials/" + tutorial), Vector3.zero, Quaternion.identity) as GameObject;
		tut.transform.SetParent (tutorialContainer, false);
		tut.GetComponent <RectTransform>().anchoredPosition = Vector2.zero;
		// Anchors spanning 0 to 1 stretch the step across its container, offset by the step's own
		// size delta.
		tut.GetComponent <RectTransform>().anchorMax = new Vector2(1,1);
		tut.GetComponent <RectTransform>().anchorMin = new Vector2(0,0);
		tut.GetComponent <RectTransform>().localScale = new Vector3( 1,1,1 );
	}
}
