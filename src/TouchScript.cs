/*
 * Lets the player drag this UI element with the mouse while keeping it inside the parent
 * rectangle, and shows a "Hand" image only while the button is held. Update turns mouse presses
 * and releases into OnClickDown and OnCLickUp, which set the mouseDown flag and the hand's colour.
 * While the flag is set, the element is moved to the mouse and then clamped. Start must run first,
 * because it finds the hand and computes the half-size margins that the clamp uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchScript : MonoBehaviour
{
    bool mouseDown = false;
    bool restrictX = false;
    bool restrictY = false;
    float fakeX;
    float fakeY;
    float myWidth;
    float myHeight;
    public RectTransform ParentRT;
    public RectTransform MyRect;
    private Image hand;
    Color inv;
    Color vis;
    Color vis2;


    // Start is called before the first frame update
    void Start()
    {
        // The hand is looked up once, by object name; the colours below switch it between fully
        // transparent and opaque white.
        hand = GameObject.Find("Hand").GetComponent<Image>();
        inv = new Color32(1, 1, 1, 0);
        vis2 = new Color32(255, 255, 255, 255);
        hand.color = inv;
        // This is half of the element's size plus 2.5 units, so the element's edge stays that far
        // inside the parent. For example, an element 95 wide gives a myWidth of 50.
        myWidth = (MyRect.rect.width + 5) / 2;
        myHeight = (MyRect.rect.height+5) / 2;





    }
    public void OnClickDown()
    {
        mouseDown = true;
        hand.color = vis2;

    }

    public void OnCLickUp()
    {
        mouseDown = false;
        hand.color = inv;
    }
    // Update is called once per frame
    void Update()
    {

		if (Input.GetMouseButtonDown (0)) {
			
			OnClickDown ();

		}

		if (Input.GetMouseButtonUp (0)) {
			
			OnCLickUp ();
		}

        if (mouseDown)
        {

            
                Vector3 mousePos = Input.mousePosition;


                // Input.mousePosition is in screen pixels and is written to the world position.
                // The checks below then read the resulting localPosition in the parent's space.
                this.transform.position = mousePos;


                // Both flags are computed from the same unclamped position before either axis is
                // corrected. With a parent 800 wide and a myWidth of 50, x is allowed from -350 to
                // 350.
                if (this.transform.localPosition.x < (-ParentRT.rect.width / 2f + myWidth) || this.transform.localPosition.x > (ParentRT.rect.width / 2 - myWidth))
                {
                    restrictX = true;
                }
                else
                {
                    restrictX = false;
                }

                if (this.transform.localPosition.y < (-ParentRT.rect.height / 2 + myHeight) || this.transform.localPosition.y > (ParentRT.rect.height / 2 - myHeight))
                {
                    restrictY = true;
                }
                else
                {
                    restrictY = false;
                }

                if (restrictX)
                {
                    // The sign picks the nearer edge: an x of -400 becomes -350, and an x of 420
                    // becomes 350.
                    if (this.transform.localPosition.x < 0)
                    {
                        fakeX = -ParentRT.rect.width / 2 + myWidth;
                    }
                    else
                    {
                        fakeX = ParentRT.rect.width / 2 - myWidth;
                    }

                    Vector3 fakePosition = new Vector3(fakeX, this.transform.localPosition.y, 0);
                    this.transform.localPosition = fakePosition;
                }

                if (restrictY)
                {
                    if (this.transform.localPosition.y < 0)
                    {
                        fakeY = -ParentRT.rect.height / 2 + myHeight;
                    }
                    else
                    {
                        fakeY = ParentRT.rect.height / 2 - myHeight;
                    }

                    // The x already clamped above is kept, so a drag past a corner is corrected on
                    // both axes in the same frame.
                    Vector3 fakePosition = new Vector3(this.transform.localPosition.x, fakeY, 0);

                    this.transform.localPosition = fakePosition;

                }
            }

    





    }
}
