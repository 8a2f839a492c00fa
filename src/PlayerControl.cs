using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class PlayerControl : MonoBehaviour {
	
	[HideInInspector]
	public bool facingRight = true;	// For determining which way the player is currently facing.
	
	public float maxSpeed = 10f;	// The fastest the player can travel in the x axis.

	[HideInInspector] 
	public bool grounded;			// Whether or not the player is grounded.
	[HideInInspector]
	public Animator anim;			// Reference to the player's animator component.
	
	private Transform groundCheck;    // A position marking where to check if the player is grounded.
	private Transform groundCheck2;    // A position marking where to check if the player is grounded.
	private Transform groundCheck3;    // A position marking where to check if the player is grounded.
	private Transform frontCheck1;
	private Transform frontCheck2;
	private bool bumped;
	private bool frontFoot;
	private bool backFoot;
	private bool center;
	private float h;
	private float idleTimer;
	private AudioSource audioSource;
	
	public AudioClip jumpClip;

	void Awake()
	{
		audioSource = GetComponent<AudioSource>();

		// Setting up references.
		groundCheck = transform.Find("groundCheck");
		groundCheck2 = transform.Find("groundCheck2");
		groundCheck3 = transform.Find("groundCheck3");
		frontCheck1 = transform.Find ("FrontCheck1");
		frontCheck2 = transform.Find ("FrontCheck2");
		anim = GetComponent<Animator>();
		
		//Ink objects ignore the layers the drawn lines are in.
		Physics2D.IgnoreLayerCollision(9, 11);
		Physics2D.IgnoreLayerCollision(10, 12);
		Physics2D.IgnoreLayerCollision(11, 12);
	}

	
	// Messages
	private CompositeDisposable disposable;
	
	void OnEnable()
	{
		this.disposable = new CompositeDisposable();
		
		// Both subscriptions go into the disposable, so disabling the player on win or death stops
		// UI button input.
		MessageBroker.Default.Receive<Message>()
			.Where(msg => msg.id == "UIButtonPressed")
				.Subscribe(msg => { OnMessage(msg); })
				.AddTo(this.disposable);
		
		MessageBroker.Default.Receive<Message>()
			.Where(msg => msg.id == "UIButtonReleased")
				.Subscribe(msg => { OnMessage(msg); })
				.AddTo(this.disposable);
	}
	
	void OnDisable()
	{
		this.disposable.Dispose();
	}
	
	private void Update()
	{
		// The player is grounded if a linecast to the groundcheck position hits anything on the ground layer.
		center = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground") |
		                            1 << LayerMask.NameToLayer("Block") | 1 << LayerMask.NameToLayer("Dot"));
		frontFoot = Physics2D.Linecast(transform.position, groundCheck3.position, 1 << LayerMask.NameToLayer("Ground") |
		                               1 << LayerMask.NameToLayer("Block") | 1 << LayerMask.NameToLayer("Dot"));
		backFoot = Physics2D.Linecast(transform.position, groundCheck2.position, 1 << LayerMask.NameToLayer("Ground") |
		                              1 << LayerMask.NameToLayer("Block") | 1 << LayerMask.NameToLayer("Dot"));
		// Runs between two front points and detects something directly ahead.
		bumped = Physics2D.Linecast(frontCheck1.position, frontCheck2.position, 1 << LayerMask.NameToLayer("Ground") |
		                            1 << LayerMask.NameToLayer("Block") | 1 << LayerMask.NameToLayer("Dot"));
		
		// Any one of the three foot casts is enough to count as grounded.
		grounded = center || backFoot || frontFoot;

		//pause the game!
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			GameObject.FindGameObjectWithTag("GameUI").GetComponent<UI>().PauseUnpause();
		}	
		// If the jump button is pressed and the player is grounded then the player should jump.
		if(Input.GetKeyDown(KeyCode.Space) && grounded && Time.timeScale > 0)
		{
			Jump();
		}
	}


	private void FixedUpdate()
	{
		anim.SetBool("Grounded", grounded);
		anim.SetBool("Center", center);
		anim.SetBool("BackFoot", backFoot);
		anim.SetBool("FrontFoot", frontFoot);
		anim.SetFloat("Speed", Mathf.Abs (h));

		// With no input on the ground, horizontal drift is stopped every step and idle time adds
		// up; any other step starts it again.
		if (h == 0 && grounded)
		{
			idleTimer += Time.deltaTime;
			GetComponent<Rigidbody2D>().velocity = new Vector2(0f, GetComponent<Rigidbody2D>().velocity.y);
		}
		else
		{
			idleTimer = 0;
		}
		if (idleTimer >= 5f)
		{
			// Random.Range's integer maximum is exclusive, so this picks Idle1, Idle2 or Idle3.
			anim.SetTrigger("Idle" + Random.Range (1,4));	
			idleTimer = 0;
		}

		// In the air against something in front, horizontal speed is zeroed so no force pushes
		// into it.
		if (bumped && !grounded)
		{
			GetComponent<Rigidbody2D>().velocity = new Vector2 (0f, GetComponent<Rigidbody2D>().velocity.y);
		}else
		{
			// Force is added only at or below maxSpeed. Above it, speed is clamped with its sign
			// kept, e.g. -12 becomes -10 for maxSpeed 10.
			if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) <= maxSpeed)
			{
				GetComponent<Rigidbody2D>().AddForce(new Vector2(h * 150, 0f));
			}
			
			if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) > maxSpeed)
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2 (Mathf.Sign(GetComponent<Rigidbody2D>().velocity.x ) * maxSpeed, GetComponent<Rigidbody2D>().velocity.y );
			}	
		}
		
		
		// If the input is moving the player right and the player is facing left...
		if(h > 0 && !facingRight)
			// ... flip the player.
			Flip();
		// Otherwise if the input is moving the player left and the player is facing right...
		else if(h < 0 && facingRight)
			// ... flip the player.
			Flip();
	}
	
	// Handle UI messages
	void OnMessage(Message msg)
	{
		if (msg.id == "UIButtonPressed")
		{
			// msg.data must be a string for these messages.
			var pressedButton = (string)msg.data;
			if (pressedButton == "Left")
				Move(-1);

			if (pressedButton == "Right")
				Move(1);
			
			if (pressedButton == "Jump")
				Jump();

		}
		else if (msg.id == "UIButtonReleased")
		{
			var releasedButton = (string)msg.data;
			// Releasing Jump does nothing. Only the direction buttons clear h.
			if (releasedButton == "Left" || releasedButton == "Right")
				ButtonUp();
		}

	}

	/// <summary>
	/// s is used as a force multiplier, with -1 for left and 1 for right.
	/// </summary>
	public void Move(float s)
	{
		h = s;
	}
	
	public void ButtonUp()
	{
		h = 0;

		// On the ground both velocity components are zeroed. In the air momentum is kept.
		if (grounded)
		{
				GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
		}
	}

	public void Jump()
	{
		// Add a vertical force to the player.
		if (grounded)
		{
			// Cleared at once so another Jump call before the next Update cannot jump again.
			grounded = false;
			anim.SetFloat("Speed", 0);
			// Sets vertical speed instead of adding force, so jump height does not depend on
			// earlier vertical speed.
			GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 8.5f);
			audioSource.clip = jumpClip;
			audioSource.Play();
		}
	}
	
	private void Flip()
	{
		// Switch the way the player is labelled as facing.
		facingRight = !facingRight;
		
		
		// Multiply the player's x local scale by -1.
		
		Vector3 theScale = transform.localScale;
		
		
		// Mirroring scale also mirrors child points such as FrontCheck1 and FrontCheck2, so the
		// front check follows facing.
		theScale.x *= -1;
		
		
		transform.localScale = theScale;
	}
}
