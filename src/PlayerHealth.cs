using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour {
	[HideInInspector] public float health;	// The player's health.
	
	// Bar that shows player's health
	private Image healthBar;
	//reference
	private Animator anim;
	// Player rigidbody
	private Rigidbody2D rb;
	private float timer;
	[HideInInspector] public AudioSource audioSource;
	
	public AudioClip damageClip;
	public AudioClip deathClip;
	private float maxhealth = 100f;
	
	private void Start()
	{
		audioSource = GetComponent<AudioSource>();

		rb = GetComponent<Rigidbody2D>();
		// Setting up references.
		anim = GetComponent<Animator>();
		
		// Needs a GameUI-tagged object with a child "Health" Image.
		health = maxhealth;
		timer = 0;
		healthBar = GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Health").GetComponent<Image>();
	}
	
	
	/// <summary>
	/// Pickups can raise health past 100, and this clamp runs every frame. Fill is health / max,
	/// e.g. 50 / 100 = 0.5.
	/// </summary>
	private void Update()
	{
		//cap health at 100
		if (health >= maxhealth)
			health = maxhealth;
		
		//display player's health in GUI
		healthBar.fillAmount = health/maxhealth;

	}
	
	/// <summary>
	/// Deals damage to the player.
	/// If the player's health won't be > 0 then the player will die.
	/// </summary>
	/// <param name="damage">Amount of damage that the damage-giving object deals.</param>
	public void TakeDamage (float damage)
	{
		// Any hit within one second of the last accepted hit is ignored.
		if (Mathf.Abs (Time.time - timer) > 1f)
		{
			timer = Time.time;
			
			health -= damage;
			
			audioSource.clip = damageClip;
			audioSource.Play();
			
			// Health can go below zero. Any value at or under 0 counts as death.
			if(health <= 0)
			{
				rb.velocity = new Vector2 (0f,0f);
				GameObject.FindGameObjectWithTag("GameUI").GetComponent<Canvas>().enabled = false;
				GetComponent<PlayerControl>().anim.SetFloat("Speed", 0f);
				GetComponent<PlayerControl>().enabled = false;
				GetComponent<DrawingScript>().enabled = false;
				anim.SetTrigger ("Death");
				audioSource.clip = deathClip;
				audioSource.Play();
				// The failed screen waits 2 seconds of scaled time, so a paused game delays it.
				StartCoroutine(Death());

			}else
			{
				anim.SetTrigger("Damage");
				// Looks up the UI by name, so the GameUI object must also be named "GameUI".
				GameObject.Find ("GameUI").GetComponent<Animator>().SetTrigger ("Damage");
				
			}
		}
	}
	
	/// <summary>
	/// Deals damage to the player
	/// </summary>
	/// <param name="collision">Object that has touched the player.</param>
	private void OnCollisionEnter2D(Collision2D collision)
	{
		// Only a living player is hurt, as by the other hazards.
		if (collision.relativeVelocity.magnitude > 15f && health > 0f)
		{
			// Damage is twice the impact speed, e.g. 20 units/s deals 40.
			TakeDamage (collision.relativeVelocity.magnitude * 2f);
			
		}
	}

	/// <summary>
	/// After the player is dead and after a bit of time,
	/// a failed screen will load
	/// </summary>
	/// <returns>The death.</returns>
	private IEnumerator Death()
	{
		yield return new WaitForSeconds(2f);
		
		Instantiate(Resources.Load("UI/FailedUI"));
		
	}
}
