/*
 * Enemy AI driven by its Animator. Each fixed step, OnStateCycle reads the base-layer state hash,
 * maps it to a CharacterStates value, runs that state's countdown or checks, and OnMovement then
 * applies the stored velocity. OnStateChange plays the animation for a new state and sets its
 * velocity, timers and flags, and it hands the attack state to the IAttack component on the same
 * object. A polling coroutine started in OnEnable watches the distance to the player and casts a
 * ray for allies to start attacks. When Health drops to zero or below, the death state disables
 * physics, blinks the sprites and destroys the object after a delay.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;

public class MyEnemyController : MonoBehaviour
{

    public enum CharacterStates { idle, patrol, attack, hit, flee, death}
    public enum EnemyType { pistol, rifle}


    /// <summary>
    /// Keys are full-path state hashes. OnStateCycle indexes the dictionary directly, so a
    /// base-layer state outside the six names throws KeyNotFoundException.
    /// </summary>
    public Dictionary<int, CharacterStates> characterStateHash = new Dictionary<int, CharacterStates>();
    /// <summary>
    /// Normalized attack-clip time, where 1 is one full play, from which RoarAttackController may
    /// apply damage.
    /// </summary>
    public float attackTimeToCheckHit;
    public bool playerIsNear;
    public float distanceToAttack;

    [Serializable]
	public class MovementSettings
	{
        public float offset_patrol_point_1, offset_patrol_point_2;
		public Vector2 velocity;
		/// <summary>
		/// Patrol velocity is velocityX*speedX by velocityY*speedY. For example, velocityX -1 and
		/// speedX 2 give x = -2. velocityX is negated at each patrol point.
		/// </summary>
		public float velocityX, velocityY, speedX, speedY;
		public bool facingRight;
        /// <summary>
        /// Entering patrol writes timeIdle into the idle countdown, and entering idle writes
        /// timePatrol into the patrol countdown, so each state arms the timer of the state that
        /// follows it.
        /// </summary>
        public float timeIdle;
        public float timePatrol;
        public float timeReload;
	}

    public MovementSettings _movementSettings = new MovementSettings();
    public float time_before_fade, time_before_destroy, time_blink;

	/// <summary>
	/// Once set, OnStateChange ignores every request, and OnEnable/OnDisable stop managing
	/// coroutines.
	/// </summary>
	public bool dead;
    public bool saidPhrase = false;

    public LayerMask leyerMask;
    public Transform _transform;

    IAttack attackController;

	public float health;
	public float Health {
		get { return health;}
		set { 
			health = value; 

			// A lethal value enters death through OnStateChange, whose dead guard keeps later
			// damage from repeating the sequence.
			if(health <= 0)
			{
				OnStateChange(CharacterStates.death);
			}
		}
	}

	public bool canAttack;

	public Animator _animator;
	public Rigidbody2D _rigidbody;
	Collider2D _collider;
    //id for time anim parameters;
    private int timeIdleId = Animator.StringToHash("timeIdle"), 
        timePatrolId = Animator.StringToHash("timePatrol"), 
        timeReloadId = Animator.StringToHash("timeReload");

    public SpriteRenderer[] _renderer;
    public GameObject head;
    public Sprite head_defeat;
    public Sprite head_wink;
    public Sprite head_normal;

    public EnemyType enemyType;

    /// <summary>
    /// Refreshed from the Animator only in OnStateCycle, so within one step it can lag behind a
    /// state just requested.
    /// </summary>
    public CharacterStates _currentState, _previousState;

    /// <summary>
    /// Must hold at least one entry, because whink indexes it with Random.Range(0, Count).
    /// </summary>
    public List<float> wink_time;

    // Use this for initialization
    void Start () {
        // Add throws on duplicate keys, so this may run only once per instance.
        FillDictionaryCharacterStateHash();

        _animator = GetComponent<Animator>();
        _rigidbody = GetComponent<Rigidbody2D>();
        _collider = GetComponent<Collider2D>();
        _renderer = GetComponentsInChildren<SpriteRenderer>();
        _transform = GetComponent<Transform>();

        Health = 100;

        // The same component receives Attack on entry to the attack state and OnStateCycle on
        // every step while in it.
        attackController = GetComponent<IAttack>();

        //change clip
        Invoke("ChangeClip", 2f);
    }


	void OnEnable()
	{
		// OnEnable runs before Start, but both coroutines yield before touching components, so by
		// their first check Start has cached them.
		if(dead)
			return;
		
        StartCoroutine("PlayerDistanceControl", 0.1f);
        StartCoroutine("whink");

        canAttack = true;
	}

	void OnDisable()
	{
		if(dead)
			return;
		
		StopCoroutine("PlayerDistanceControl");
        StopCoroutine("whink");
	}
	
	void FixedUpdate () {
        if (_currentState == CharacterStates.death)
        {
            return;
        }

        OnStateCycle ();
        OnMovement ();

	}

	/// <summary>
	/// The equality guard compares against the state last read from the Animator, not the one last
	/// requested, so repeated requests within one step all run.
	/// </summary>
	public void OnStateChange (CharacterStates newState)
	{
        if (newState == _currentState)
        {
            return;
        }

        if (_currentState == CharacterStates.death || dead)
        {
            return;
        }

		switch (newState)
		{
			case CharacterStates.idle:
				
                _animator.Play("idle");

                _movementSettings.velocity = Vector2.zero;
                // Arms the patrol countdown that the next patrol state will consume.
                _animator.ResetTime(timePatrolId, _movementSettings.timePatrol);
				break;
			case CharacterStates.patrol:

                _animator.Play("patrol");

                _movementSettings.velocity = new Vector2(_movementSettings.velocityX * _movementSettings.speedX, _movementSettings.velocityY * _movementSettings.speedY);

                _animator.ResetTime(timeIdleId, _movementSettings.timeIdle);
                // Flip turns the sprite only when its facing disagrees with the new velocity sign.
                Flip();

                break;
			case CharacterStates.attack:

                // No animation is played here; the IAttack component plays it and later sets
                // canAttack back to true.
                _animator.ResetTime(timeIdleId, _movementSettings.timeIdle);

                canAttack = false;
                
                attackController.Attack();


                break;
			case CharacterStates.hit:

                _animator.Play("hit");
                SoundManager.Instance.PlaySingle(ResourcesController._Instance.GetEnemyHitSound());
                _movementSettings.velocity = Vector2.zero;


                break;
			case CharacterStates.death:

               
                // Set first so the guard above blocks any re-entry during the remaining steps.
                dead = true;
                _animator.Play("death");

                StartCoroutine("blink");
                StopCoroutine("whink");
                StopCoroutine("PlayerDistanceControl");

                DeadEffect();

                _movementSettings.velocity = Vector2.zero;
                // With the collider and simulation off, no further triggers, ray hits or physics
                // reach this enemy.
                _collider.enabled = false;
                _rigidbody.simulated = false;

                SoundManager.Instance.PlaySingle(ResourcesController._Instance.GetEnemieDeathSound());

                // If this is shorter than time_before_fade + 20*time_blink, the object is
                // destroyed before blink finishes.
                Destroy(this.gameObject, time_before_destroy);

                break;
		}
	}

	public void OnMovement ()
	{
		
		_rigidbody.velocity = _movementSettings.velocity;

	}

	public void OnStateCycle ()
	{
		// Uses layer 0 only; during a transition this still reports the source state.
		_currentState = characterStateHash[_animator.GetCurrentAnimatorStateInfo(0).fullPathHash];

		switch (_currentState)
		{
			case CharacterStates.idle:

                _animator.SubtractFixedTime(timeIdleId);

                // With timeIdle 2 and a fixed step of 0.02, the value reaches 0.1 after 95 steps,
                // about 1.9 s.
                if (_animator.GetFloat(timeIdleId) <= 0.1f)
                {
                    OnStateChange(CharacterStates.patrol);
                }

				break;
			case CharacterStates.patrol:

                _animator.SubtractFixedTime(timePatrolId);

                if (_animator.GetFloat(timePatrolId) <= 0.1f)
                {
                    OnStateChange(CharacterStates.idle);
                }

				break;
			case CharacterStates.attack:

                attackController.OnStateCycle();

				break;
			case CharacterStates.hit:

                // A normalizedTime above 1 means the hit clip has played through once.
                if(_animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
                {

                    if(transform.position.x >= PlayerPosition.position.x && _movementSettings.facingRight)
                    {
                        Flip();
                    }

                    if (transform.position.x < PlayerPosition.position.x && !_movementSettings.facingRight)
                    {
                        Flip();
                    }

                    // The idle case does not write timeIdle, so this 1.5 s pause stands.
                    _animator.ResetTime(timeIdleId, 1.5f);

                    OnStateChange(CharacterStates.idle);
                }

				break;
			case CharacterStates.death:



				break;
		}
	
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.CompareTag("PatrolPoint") && _currentState == CharacterStates.patrol)
		{
			OnStateChange(CharacterStates.idle);
			// The idle case already zeroed the velocity, so the negated value only takes effect on
			// the next patrol entry, sending the enemy the other way.
			_movementSettings.velocityX = _movementSettings.velocityX * -1;
		}

        if (col.CompareTag("DeadZone"))
        {
            // Removes the object at once, without the death sequence, sound or score.
            Destroy(this.gameObject);
        }

		
	}

	IEnumerator PlayerDistanceControl(float delay)
	{
		while(true)
		{
			yield return new WaitForSeconds (delay);

			// The wait has already run, so polling resumes after the hit ends.
			if(_currentState == CharacterStates.hit || _currentState == CharacterStates.death || dead)
			{
				continue;
			}

			if (Vector2.Distance (transform.position, PlayerPosition.position) <= distanceToAttack && canAttack && !GameManager.Instance.InvisibleForEnemy)
			{
				// Stopped first, since Flip keeps the facing of an enemy that moves that way.
				_movementSettings.velocity = Vector2.zero;
				if (transform.position.x >= PlayerPosition.position.x && _movementSettings.facingRight)
				{
					Flip ();
				}

				if (transform.position.x < PlayerPosition.position.x && !_movementSettings.facingRight)
				{
					Flip ();
				}


                // The integer Range excludes 10, so this is a 1-in-10 chance, and it happens once
                // per enemy.
                if (UnityEngine.Random.Range(0, 10) == 1 && !saidPhrase)
                {
                    AudioClip phrase = ResourcesController._Instance.GetEnemyPhrase();
                    SoundManager.Instance.PlayOneShot(ResourcesController._Instance.GetEnemyPhrase());

                    // The loop stops polling during this wait, and the attack begins only after
                    // the phrase plus 0.2 s.
                    yield return new WaitForSeconds(phrase.length + 0.2f);

                    OnStateChange(CharacterStates.attack);
                    saidPhrase = true;
                }
                else
                {
                    OnStateChange(CharacterStates.attack);
                }
				
			}
            else
            {
                // Always casts 10 units to the left regardless of facing, and only the first
                // collider in leyerMask is examined.
                RaycastHit2D hit = Physics2D.Raycast(this.transform.position, Vector2.left, 10f, leyerMask);

                if(hit.collider != null)
                {
                    
                    if (hit.collider.CompareTag("Ally") && canAttack)
                    {
                        _movementSettings.velocity = Vector2.zero;
                        if (transform.position.x >= hit.transform.position.x && _movementSettings.facingRight)
                        {
                            Flip();
                        }

                        if (transform.position.x < hit.transform.position.x && !_movementSettings.facingRight)
                        {
                            Flip();
                        }

                        OnStateChange(CharacterStates.attack);
                    }
                    
                }
            }

		}
	}

	public void FillDictionaryCharacterStateHash()
	{
		// These names must match the Animator's Base Layer state names exactly.
		characterStateHash.Add(Animator.StringToHash("Base Layer.idle"), CharacterStates.idle);
		characterStateHash.Add(Animator.StringToHash("Base Layer.patrol"), CharacterStates.patrol);
		characterStateHash.Add(Animator.StringToHash("Base Layer.attack"), CharacterStates.attack);
		characterStateHash.Add(Animator.StringToHash("Base Layer.hit"), CharacterStates.hit);
		characterStateHash.Add(Animator.StringToHash("Base Layer.flee"), CharacterStates.flee);
        characterStateHash.Add(Animator.StringToHash("Base Layer.death"), CharacterStates.death);
	}


	/// <summary>
	/// Facing right with velocity.x = -2 toggles facingRight to false and localScale.x from 1 to
	/// -1. A velocity.x of zero never takes an early return, so the sprite always turns.
	/// </summary>
	public void Flip(){
		if (_movementSettings.facingRight && _movementSettings.velocity.x > 0f) {
			return;
		} else if (!_movementSettings.facingRight && _movementSettings.velocity.x < 0f) {
			return;
		}

		_movementSettings.facingRight = !_movementSettings.facingRight;
		Vector3 scale = _transform.localScale;
		scale.x *= -1;
		_transform.localScale = scale;
	}

    public void TakeDamage(float damage){
        // The hit state is requested before health drops, so a lethal hit plays "hit" and then
        // immediately "death" in the same call.
        OnStateChange(CharacterStates.hit);
        Health -= damage;
	}

	public void DeadEffect()
	{
        head.GetComponent<SpriteRenderer>().sprite = head_defeat;
	}

	/// <summary>
	/// With time_blink 0.1, the ten hide/show cycles take 2 s and leave every renderer enabled.
	/// </summary>
	public IEnumerator blink()
	{
        yield return new WaitForSeconds(time_before_fade);

		ParticleSystem[] effect = GetComponentsInChildren<ParticleSystem>();

		foreach(ParticleSystem ps in effect)
		{
			Destroy(ps.gameObject);
		}

		for (int i = 0; i < 10; i++) {

			
			foreach(SpriteRenderer ren in _renderer)
			{
				ren.enabled = false;
			}

			yield return new WaitForSeconds (time_blink);

			foreach(SpriteRenderer ren in _renderer)
			{
				ren.enabled = true;
			}

			yield return new WaitForSeconds (time_blink);

		}
	}

    IEnumerator whink()
    {
        while(true)
        {
            // After a random wait from wink_time, the wink sprite shows for 0.1 s.
            yield return new WaitForSeconds(wink_time[UnityEngine.Random.Range(0, wink_time.Count)]);

            head.GetComponent<SpriteRenderer>().sprite = head_wink;

            yield return new WaitForSeconds(0.1f);

            head.GetComponent<SpriteRenderer>().sprite = head_normal;
        }
    }

    public void ChangeClip()
    {
        AnimationClip death_clip = ResourcesController._Instance.getEnemyDeath();

        var anim = _animator;
        var oldController = anim.runtimeAnimatorController;

        // Wraps the current controller so only the named clip is swapped and the states and
        // parameters are kept.
        var newOverride = new AnimatorOverrideController();

        newOverride.runtimeAnimatorController = oldController;

        // The key is the clip name used in the wrapped controller, and ChangeClip runs 2 s after
        // Start.
        newOverride["enemy_death"] = death_clip;
        anim.runtimeAnimatorController = newOverride;
    }
    
}
