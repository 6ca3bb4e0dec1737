/*
 * Drives a 2D player character as a state machine that links animation, physics, sound and
 * weapons. Start caches the components and fills characterStateHash. It subscribes the fire event
 * to the WeaponHandler and starts a coroutine that swaps to the knife when an enemy is close. Each
 * FixedUpdate, unless dead, OnStateCycle first checks whether the current state should end, then
 * OnMovement refreshes grounding and writes horizontal velocity. Input, damage, healing and
 * trigger zones all reach currentState only through OnStateChange. OnStateChange ignores a repeat
 * of the current state and does nothing once death has been entered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Events;

public class MyPlayerController : MonoBehaviour
{
    #region Игровые переменные

    /// <summary>
    /// Set true only by the death branch of OnStateChange. FixedUpdate then returns at once, and
    /// EnemyDistanceControl stops swapping weapons.
    /// </summary>
    public bool dead;

    public float health;

    /// <summary>
    /// Writing zero or less through this property enters death. TakeDamage and AddHealth clamp to
    /// 0..100 first, so 30 health taking 45 damage stores 0 and the character dies. Writing the
    /// public field directly skips this check.
    /// </summary>
    public float Health
    {
        get { return health; }
        set
        {
            health = value;
            if (health <= 0f) OnStateChange(CharacterStates.death);
        }
    }

    /// <summary>
    /// Assigned in Start, so it is null until Start has run.
    /// </summary>
    public WeaponHandler WeaponHandler { get { return weaponHandler; } }
    private WeaponHandler weaponHandler;

    // Скорость полета снаряда
    public float speed_projectile;

    /// <summary>
    /// Recorded when a jump starts and when OnMovement finds the character has left the ground
    /// without jumping.
    /// </summary>
    public Vector3 lastGroudPosition;

    // Слои анимации игрока
    public int anim_layer_hit;
    /// <summary>
    /// Animator layer index whose weight the death branch sets to 0, removing the weapon overlay.
    /// </summary>
    public int anim_layer_weapon;

    /// <summary>
    /// Length of the ray EnemyDistanceControl casts to decide on the knife.
    /// </summary>
    public float knifeGrabDistance;

    public bool isCollided;

    // События
    public UnityEvent landing;
    public UnityEvent player_died;
    #endregion

    #region Параметры взаимодействия с врагом

    /// <summary>
    /// Origin of the knife-range ray in EnemyDistanceControl.
    /// </summary>
    public Transform rayPoint;

    // Дистанция, попадания по врагу
    public float enemyHitDistance;

    // Таймер, с помощью которого рассчитываем нанесение урона врагу,
    // этим таймером мы проверим, прошло ли время с момента начала анимации
    // атаки и тогда можно нанести урон врагу
    public float attackTimeToCheckHit;

    public bool enemyIsNear;

    // Валидация возможности атаки (пока персонаж не закончит "замахиваться",      
    // другую атаку начать нельзя)
    public bool canAttack;

    // Слой врага
    public LayerMask attackLayer;
    #endregion

    #region Приватные игровые переменные

    // Интервал проверки расстояние до врага
    private const float _watching_time = 0.1f;

    private Animator _animator;                    
    private Rigidbody2D _rigidbody;                    
    private Collider2D _collider;                        
    /// <summary>
    /// Every SpriteRenderer on this object and its children, collected in Start and toggled
    /// together by blink.
    /// </summary>
    private SpriteRenderer[] _renderer;              
    private CharacterSoundManager _charSoundManager;   

    /// <summary>
    /// Supplies the facing axis for rays and the scale that Flip mirrors.
    /// </summary>
    private Transform _transform;                      

    /// <summary>
    /// Length of each of the three downward rays cast by IsGrounded.
    /// </summary>
    public float distToGround;
    #endregion

    #region Перемещения

    /// <summary>
    /// Serialized so the values can be set in the inspector and shared by movement, jumping and
    /// flipping.
    /// </summary>
    [Serializable]
    public class MovementSettings
    {
        /// <summary>
        /// Cached by OnMovement each physics step. The idle and jump branches of OnStateChange read
        /// this cached value, not a fresh raycast.
        /// </summary>
        public bool IsGrounded;              // Является ли земля платформой
        /// <summary>
        /// Only x is used, as a signed input scale multiplied by speedX in OnMovement. For example,
        /// x = 1 with speedX = 5 gives a rigidbody x velocity of 5.
        /// </summary>
        public Vector2 _velocity;
        /// <summary>
        /// Snapshot of _velocity taken at the start of every accepted OnStateChange. The jump
        /// branch uses its x as the horizontal part of the jump force.
        /// </summary>
        public Vector2 _previousVelocity;

        public float speedX;                 // Скорость перемещения по горизонтали
        public float speedY;                 // Скорость прыжка
        public float gravity = 5;            // Модификатор гравитации
        public float timeJump;               // Время в течении которого можно регулировать величину прыжка
        public bool facingRight;             // Лицом к правой стороне

        public LayerMask groundLayer;        // Земля
        public float maxSpeed;               // Максимальный скорость
    }

    #endregion

    #region Анимации 

    [Serializable]
    public class AnimationTransitions
    {
        public int currentTransition;
        public int previousTransition;
        public int newTransition;

        public int none;

        public int anyState_idle = Animator.StringToHash("AnyState -> idle");        // Получение хэш-кода состояния из контроллера анимации
        public int anyState_walk = Animator.StringToHash("AnyState -> walk");
        public int anyState_jump = Animator.StringToHash("AnyState -> jump");
        public int anyState_falling = Animator.StringToHash("AnyState -> falling");
    }

    // Определение состояния Анимации
    public enum CharacterStates
    {
        idle,
        walk,
        /// <summary>
        /// Entering run only records the state. It plays no animation and changes no velocity.
        /// </summary>
        run,
        jump,
        attack,
        attack_2,
        hit,
        death,
        falling,
        win
    }

    /// <summary>
    /// trapController sets this to enemy before it calls TakeDamage.
    /// </summary>
    public enum DeathType
    {
        enemy,
        energy
    }

    //  Словарь для уст-ия состояние Анимации
    public Dictionary<int, CharacterStates> characterStateHash = new Dictionary<int, CharacterStates>();

    public CharacterStates newState;
    /// <summary>
    /// Assigned only inside OnStateChange, so once it is death it never changes again.
    /// </summary>
    public CharacterStates currentState;
    /// <summary>
    /// Overwritten at every accepted OnStateChange call, even when the branch then returns early.
    /// This happens for idle or jump while airborne and for attack while reloading.
    /// </summary>
    public CharacterStates previousState;

    [SerializeField]
    public AnimationTransitions _animationTransitions;
    /// <summary>
    /// Set by attack, hit and death, and cleared at the start of every accepted OnStateChange.
    /// While true, SetVelocityX ignores input.
    /// </summary>
    public bool DoNotInterruptibleState;

    [SerializeField]
    public MovementSettings _movementSettings;
    #endregion

    #region Стандатные методы 

    /// <summary>
    /// Component lookups must come before anything that uses them. The fire subscription and the
    /// weaponHandler cache both depend on a WeaponHandler on this same object.
    /// </summary>
    void Start()
    {
        // Доступ к присоединенным компонентам
        _animator = GetComponent<Animator>();
        _rigidbody = GetComponent<Rigidbody2D>();
        _collider = GetComponent<Collider2D>();
        _renderer = GetComponentsInChildren<SpriteRenderer>();
        _transform = GetComponent<Transform>();

        // Keys are hashes of the bare enum names. Calling it a second time would throw, because
        // Dictionary.Add rejects duplicate keys.
        GetAnimationStates();

        _charSoundManager = GetComponent<CharacterSoundManager>();
        // Attack raises fire with the facing flag, which reaches the handler's FireCurrentWeapon.
        fire += GetComponent<WeaponHandler>().FireCurrentWeapon;
        weaponHandler = GetComponent<WeaponHandler>();

        // Started by name and passed _watching_time, so the enemy check runs every 0.1 seconds
        // rather than every frame.
        StartCoroutine("EnemyDistanceControl", _watching_time);
    }

    void FixedUpdate()
    {
        // After death neither state polling nor movement runs, so the rigidbody velocity is no
        // longer rewritten by this script.
        if (dead) return;

        // The current state's exit checks run before OnMovement refreshes IsGrounded for this
        // step.
        OnStateCycle();
        OnMovement();
    }

    // Смена состояния анимации
    public void OnStateChange(CharacterStates newState)
    {
        if (newState == currentState || currentState == CharacterStates.death)
            return;

        // Returns the hit overlay layer to idle so a hit animation in progress does not carry into
        // the new state.
        _animator.Play("idle", anim_layer_hit);
        DoNotInterruptibleState = false;

        previousState = currentState;
        _movementSettings._previousVelocity = _movementSettings._velocity;

        switch (newState)
        {
            case CharacterStates.idle:
                {
                    // Смена состояния на idle возможна только если персонаж не в воздухе
                    if (!_movementSettings.IsGrounded)
                        return;

                    _animator.Play("idle");
                    // Clearing the stored input makes OnMovement stop horizontal motion on the
                    // next step.
                    _movementSettings._velocity = Vector2.zero;
                    currentState = CharacterStates.idle;
                }
                break;

            case CharacterStates.walk:
                {
                    _animator.Play("walk");
                    _movementSettings._velocity.x = _movementSettings._previousVelocity.x;
                    currentState = CharacterStates.walk;
                }
                break;


            case CharacterStates.run:
                {
                    currentState = CharacterStates.run;
                }
                break;

            case CharacterStates.jump:
                {
                    // Прыжок возможен, только после приземления
                    if (!_movementSettings.IsGrounded) return;

                    lastGroudPosition = transform.position;
                    currentState = CharacterStates.jump;
                    // The same landing event is also raised on touchdown in OnStateCycle, so
                    // listeners hear both the takeoff and the landing.
                    landing.Invoke();
                    // Continuous collision is used while airborne. The falling check switches it
                    // back to Discrete once the character is grounded again.
                    _rigidbody.collisionDetectionMode = CollisionDetectionMode2D.Continuous;

                    _animator.Play("jump");
                    _rigidbody.AddForce(new Vector2(_movementSettings._previousVelocity.x, _movementSettings.speedY));

                    _charSoundManager.PlaySingle(ResourcesController._Instance.playerJump);
                }
                break;

            case CharacterStates.falling:
                {
                    _animator.Play("falling");
                    currentState = CharacterStates.falling;
                }
                break;

            case CharacterStates.attack:
                {
                    // Атака запрещена в процессе перезарядки оружия
                    if (weaponHandler.isReloading)
                        return;

                    // Если количество оставшихся патронов равно нулю, переходим в состояние перезарядки 
                    if (weaponHandler.currentWeapon.ClipAmmo == 0)
                    {
                        // The reload flag is raised here before the reload coroutine starts on the
                        // handler. A second attack during reload is rejected by the check above.
                        weaponHandler.isReloading = true;

                        _animator.SetTrigger("reload");

                        // The reload sound is chosen by indexing the clip collection with the
                        // current weapon's type.
                        _charSoundManager.PlaySingle(ResourcesController._Instance.ReloadClip[weaponHandler.currentWeapon.weaponType]);

                        weaponHandler.StartCoroutine("Reload", weaponHandler.currentWeapon.reload_delay);

                    }
                    else
                    {
                        // Attack usually lasts one physics step. On the next FixedUpdate,
                        // OnStateCycle calls projectile_attack, which returns to the previous
                        // state and clears the lock.
                        currentState = CharacterStates.attack;
                        if (fire != null)
                            fire(_movementSettings.facingRight);
                        DoNotInterruptibleState = true;
                    }
                }
                break;

            case CharacterStates.hit:
                {
                    _charSoundManager.PlaySingle(ResourcesController._Instance.playerHit);

                    DoNotInterruptibleState = true;

                    // Full weight shows the hit animation over the base layer. OnStateCycle sets
                    // it back to 0 once the clip finishes.
                    _animator.SetLayerWeight(anim_layer_hit, 1f);
                    _animator.SetTrigger("hit");

                    currentState = CharacterStates.hit;
                }
                break;

            case CharacterStates.death:
                {
                    // Level music stops before the death sound, and the defeat music follows later
                    // through PlayMusicDeath.
                    SoundManager.Instance.musicSource.Stop();
                    DoNotInterruptibleState = true;

                    _movementSettings._velocity = Vector2.zero;

                    _charSoundManager.PlaySingle(ResourcesController._Instance.playerDeath);

                    _animator.SetLayerWeight(anim_layer_weapon, 0f);

                    //Играем музыку проигрыша
                    StartCoroutine("PlayMusicDeath", ResourcesController._Instance.playerDeath.length);

                    _animator.Play("death");
                    // Stops FixedUpdate from this point on. Combined with the death check at the
                    // top, no later transition is possible.
                    dead = true;
                    currentState = CharacterStates.death;

                    // Reports the failed level to the scene controller. The win branch below
                    // reports levelWon the same way.
                    SceneController.Instance.OnStateChange(SceneController.levelState.levelFailed);
                }
                break;

            case CharacterStates.win:
                {
                    _charSoundManager.PlaySingle(ResourcesController._Instance.playerWon);
                    currentState = CharacterStates.win;
                    SceneController.Instance.OnStateChange(SceneController.levelState.levelWon);
                }
                break;
        }
    }

    /// <summary>
    /// Waits in scaled time, so the wait pauses while timeScale is 0, then plays the playerDied
    /// clip.
    /// </summary>
    IEnumerator PlayMusicDeath(float delay)
    {
        yield return new WaitForSeconds(delay);
        _charSoundManager.PlaySingle(ResourcesController._Instance.playerDied);
    }

    // Состояние анимации переключается на определенное значение при проверке определенных условий
    private void OnStateCycle()
    {
        // Polls the current state for its exit condition. States with no check stay until an
        // outside call changes them.
        switch (currentState)
        {
            case CharacterStates.idle:
                break;

            case CharacterStates.walk:
                break;

            case CharacterStates.run:
                break;

            case CharacterStates.jump:
                {
                    // A negative vertical velocity means the jump has passed its apex, so the
                    // falling animation takes over.
                    if (_rigidbody.velocity.y < 0)
                        OnStateChange(CharacterStates.falling);
                }
                break;

            case CharacterStates.falling:
                {
                    // Uses a fresh raycast rather than the cached flag, so landing is detected on
                    // the step it happens.
                    if (!IsGrounded()) { break; }

                    _rigidbody.collisionDetectionMode = CollisionDetectionMode2D.Discrete;

                    landing.Invoke();

                    // Resumes walking if horizontal input is still held on landing, otherwise goes
                    // to idle.
                    if (_movementSettings._velocity.x != 0)
                        OnStateChange(CharacterStates.walk);
                    else
                        OnStateChange(CharacterStates.idle);
                }
                break;

            case CharacterStates.attack:
                {
                    projectile_attack();
                }
                break;

            case CharacterStates.hit:
                {
                    // normalizedTime passes 1.0 when the clip has played through once. For
                    // example, 1.02 means the hit animation has just finished.
                    if (_animator.GetCurrentAnimatorStateInfo(anim_layer_hit).normalizedTime > 1.0f)
                    {
                        _animator.SetLayerWeight(anim_layer_hit, 0f);
                        _animator.Play("idle", anim_layer_hit);

                        // Returns to the state held before the hit. A hit taken during a jump or
                        // fall resumes as falling, and any other state becomes idle.
                        switch (previousState)
                        {
                            case CharacterStates.idle:
                                {
                                    OnStateChange(CharacterStates.idle);
                                }
                                break;
                            case CharacterStates.walk:
                                {
                                    OnStateChange(CharacterStates.walk);
                                }
                                break;

                            case CharacterStates.jump:
                                {
                                    OnStateChange(CharacterStates.falling);
                                }
                                break;

                            case CharacterStates.falling:
                                {
                                    OnStateChange(CharacterStates.falling);
                                }
                                break;

                            default:
                                {
                                    OnStateChange(CharacterStates.idle);
                                }
                                break;
                        }
                    }
                }
                break;

            case CharacterStates.death:
                {

                }
                break;
        }
    }
    #endregion

    #region Пользовательские методы

    // Смена оружия
    public void ChangeWeapon()
    {
        // Nothing happens while a swap is in progress or the current weapon is firing.
        if (weaponHandler.isChangingWeapon || weaponHandler.currentWeapon.IsShooting) return;

        _charSoundManager.PlaySingle(ResourcesController._Instance.playerAttack_1);

        _animator.SetTrigger("ChangeWeapon");

        // The sound and animation trigger always play, but the handler swaps weapons only when the
        // current weapon is not the knife.
        if (weaponHandler.currentWeapon.weaponType != Weapon.WeaponType.knife)
            weaponHandler.ChangeWeapon();
    }

    /// <summary>
    /// Melee hit check tied to animation progress on layer 0. Once progress passes
    /// attackTimeToCheckHit and canAttack is true, it uses up canAttack and casts a ray from the
    /// front edge of the collider at its mid height. For example, with attackTimeToCheckHit = 0.5
    /// the ray is cast halfway through the clip.
    /// </summary>
    public void strike_attack()     
    {
        if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime > attackTimeToCheckHit && canAttack)
        {
            canAttack = false;

            // Выпускаем луч и проверяем попадание его по врагу

            Vector2 rayPosition = Vector2.zero;
            Vector2 rayDirection = Vector2.zero;

            if (_movementSettings.facingRight)
            {
                // Facing right, the ray starts at the collider's right edge; facing left, it
                // starts at the left edge. Starting at the edge keeps the ray from beginning
                // inside the player's own collider.
                rayPosition = new Vector2(_collider.bounds.max.x, _collider.bounds.center.y);
                rayDirection = _transform.right;
            }
            else
            {
                rayDirection = -_transform.right;
                rayPosition = new Vector2(_collider.bounds.min.x, _collider.bounds.center.y);
            }

            // Выпускаем луч с персонажа по направлению куда он смотрит
            RaycastHit2D hit = Physics2D.Raycast(rayPosition, rayDirection, enemyHitDistance, attackLayer);

            // Returning here also skips the end-of-animation check below for this call.
            if (!hit)
                return;

            // Нанести урон типу enemy
            if (hit.collider.CompareTag("Enemy"))
            {
                // Any collider tagged Enemy takes a fixed 25 damage through its MyEnemyController.
                hit.collider.GetComponent<MyEnemyController>().TakeDamage(25f);
            }
        }

        // Проверяем, завершилась ли анимация, если да, то
        // переходим в предыдущее состояние анимации
        if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f)
        {
            // After the clip ends, returns to idle or walk when that was the prior state, and to
            // falling otherwise.
            switch (previousState)
            {
                case CharacterStates.idle:
                    {
                        OnStateChange(CharacterStates.idle);
                    }
                    break;

                case CharacterStates.walk:
                    {
                        OnStateChange(CharacterStates.walk);
                    }
                    break;

                default:
                    {
                        OnStateChange(CharacterStates.falling);
                    }
                    break;
            }
        }
    }

    // Получение урона
    public IEnumerator blink()
    {
        // Three off-and-on cycles of 0.1 seconds each, about 0.6 seconds of scaled time in total.
        for (int i = 0; i < 3; i++)
        {
            foreach (SpriteRenderer r in _renderer)
            {
                r.enabled = false;
            }

            yield return new WaitForSeconds(0.1f);

            foreach (SpriteRenderer r in _renderer)
            {
                r.enabled = true;
            }

            yield return new WaitForSeconds(0.1f);
        }

        // Enabling every renderer again leaves the sprites visible however the loop ended.
        foreach (SpriteRenderer r in _renderer)
        {
            r.enabled = true;
        }
    }

    // Возврат в предыдущее состояние анимации после выстрела
    public void projectile_attack()
    {
        // Maps the state before the attack back to idle or walk, and anything else to falling. If
        // idle is then rejected because the character is airborne, previousState is already attack
        // and the next call falls to the default case.
        switch (previousState)
        {
            case CharacterStates.idle:
                {
                    OnStateChange(CharacterStates.idle);
                }
                break;

            case CharacterStates.walk:
                {
                    OnStateChange(CharacterStates.walk);
                }
                break;

            default:
                {
                    OnStateChange(CharacterStates.falling);
                }
                break;
        }
    }

    // Повернуть персонажа лицом к правой или левой стороне
    public void Flip()
    {
        // Both early returns match only when x is exactly 1 or -1. Facing right with x = 1 returns
        // at once, while x = -1 turns the character to the left.
        if (_movementSettings.facingRight && _movementSettings._velocity.x == Vector2.right.x) { return; }
        if (!_movementSettings.facingRight && _movementSettings._velocity.x == Vector2.left.x) { return; }

        _movementSettings.facingRight = !_movementSettings.facingRight;

        Vector3 scale = _transform.localScale;
        // Negating the x scale mirrors the character and all its children.
        scale.x *= -1;
        _transform.localScale = scale;
    }

    // Заполнение словаря колличеством состояний анимации игрока
    public void FillDictionaryCharacterStateHash()
    {
        // These keys are full-path hashes with the Base Layer prefix, so they differ from the
        // bare-name keys added in Start.
        characterStateHash.Add(Animator.StringToHash("Base Layer.idle"), CharacterStates.idle);
        characterStateHash.Add(Animator.StringToHash("Base Layer.walk"), CharacterStates.walk);
        characterStateHash.Add(Animator.StringToHash("Base Layer.run"), CharacterStates.run);
        characterStateHash.Add(Animator.StringToHash("Base Layer.jump"), CharacterStates.jump);
        characterStateHash.Add(Animator.StringToHash("Base Layer.attack"), CharacterStates.attack);
        characterStateHash.Add(Animator.StringToHash("Base Layer.hit"), CharacterStates.hit);
        characterStateHash.Add(Animator.StringToHash("Base Layer.death"), CharacterStates.death);
        characterStateHash.Add(Animator.StringToHash("Base Layer.falling"), CharacterStates.falling);
    }

    // Получение хэш-кодов состояния из контроллера анимации
    private void GetAnimationStates()
    {
        // Walks every enum value and keys each by the hash of its name, such as "idle". This
        // includes attack_2 and win.
        foreach (CharacterStates state in (CharacterStates[])Enum.GetValues(typeof(CharacterStates)))
        {
            characterStateHash.Add(Animator.StringToHash(state.ToString()), state);
        }
    }

    // Используется для перехвата перемешения персонажа по горизонтали 
    // и контроля за сменой состояния анимации и поворотом персонажа
    public void SetVelocityX(float value)
    {
        // Input is dropped entirely while attack, hit or death holds the lock.
        if (DoNotInterruptibleState) return;

        // On the ground, nonzero input picks walk and zero picks idle. In the air, input still
        // changes horizontal speed but not the state.
        if (_movementSettings.IsGrounded)
        {
            if (value != 0) OnStateChange(CharacterStates.walk);
            else OnStateChange(CharacterStates.idle);
        }

        if (_movementSettings._velocity.x != value)
            _movementSettings._velocity.x = value;

        // Flip runs after the new x is stored, so it compares against the new input.
        if (value != 0) Flip();
    }

    // Установка velocity, обеспечивает перемещение персонажа по горизонтали и,
    // сбрасывает скорость перемещения по осу Y в ноль.
    // Если персонаж в воздухе - меняем состояние анимации на Falling
    public void OnMovement()
    {
        // Refreshes the grounded flag that the idle and jump branches of OnStateChange read.
        _movementSettings.IsGrounded = IsGrounded();

        Vector2 velocity = _rigidbody.velocity;
        velocity.x = 0;

        // Leaving the ground in any state other than jump, falling, attack, attack_2 or death
        // counts as falling, for example when walking off a ledge.
        if (!_movementSettings.IsGrounded && currentState != CharacterStates.jump && currentState != CharacterStates.falling && currentState != CharacterStates.attack && currentState != CharacterStates.attack_2 && currentState != CharacterStates.death)
        {
            OnStateChange(CharacterStates.falling);
            lastGroudPosition = transform.position;
        }

        // Vertical velocity is kept from the rigidbody so gravity acts normally. For example,
        // input -1 with speedX 4 gives a horizontal velocity of -4.
        velocity.x = _movementSettings._velocity.x * _movementSettings.speedX;
        _rigidbody.velocity = velocity;
    }



    // Метод определения нахождения персонажа на платформе игры
    public bool IsGrounded()
    {
        float boundsMin_y = _collider.bounds.min.y;
        float boundsMin_x = _collider.bounds.min.x;
        float boundsMax_x = _collider.bounds.max.x;
        float boundsCenter_x = _collider.bounds.center.x;

        // Casts three rays down the local up axis from the bottom-center, bottom-left and
        // bottom-right of the collider bounds. Any single hit on groundLayer counts, so the
        // character stays grounded even when only one corner is over a platform.
        return Physics2D.Raycast(new Vector2(boundsCenter_x, boundsMin_y), -_transform.up, distToGround, _movementSettings.groundLayer) ||
                Physics2D.Raycast(new Vector2(boundsMin_x, boundsMin_y), -_transform.up, distToGround, _movementSettings.groundLayer) ||
                Physics2D.Raycast(new Vector2(boundsMax_x, boundsMin_y), -_transform.up, distToGround, _movementSettings.groundLayer);

    }

    // Получение урона
    public void TakeDamage(float damage)
    {
        // With Undying set, the hit reaction, sound and UI update still run, but health does not
        // drop.
        if (GameManager.Instance.Undying) damage = 0;

        // If this drops health to 0, death is entered first and the hit transition below is
        // ignored.
        Health = Mathf.Clamp(Health - damage, 0, 100);

        OnStateChange(CharacterStates.hit);

        SceneController.Instance.UpdateUI();
    }

    // Добавление здоровья для игрока при контакте с зелеными квадратиками
    public void AddHealth(float health)
    {
        // Health is capped at 100, so 90 plus 25 stores 100.
        Health = Mathf.Clamp(Health + health, 0, 100);
        SceneController.Instance.UpdateUI();
    }

    // Если игрок падает за игровую зону то он погибает, 
    // если игрок достиг области победы то - запускаем сцену победы
    private void OnTriggerEnter2D(Collider2D col)
    {
        // The two tags are checked independently. After a DeadZone hit, a win on the same collider
        // does nothing because death blocks all later changes.
        if (col.CompareTag("DeadZone"))
        {
            OnStateChange(CharacterStates.death);
        }
        if (col.CompareTag("WonArea"))
        {
            OnStateChange(CharacterStates.win);
        }
    }

    // Метод применяется для проверки расстояния до врага,
    // когда игрок подходит к врагу вплотную, то для атаки переходит
    // на нож, с интервалом в _watching_time секунд
    IEnumerator EnemyDistanceControl(float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);

            // Casts in the facing direction for knifeGrabDistance on attackLayer, from rayPoint
            // rather than from the collider edge.
            RaycastHit2D hit = Physics2D.Raycast(rayPoint.position, _movementSettings.facingRight ? Vector3.right : Vector3.left, knifeGrabDistance, attackLayer);

            if (hit.collider != null)
            {
                // Switching to the knife is skipped while the gun is firing or the player is dead.
                // The check repeats on the next tick, so the swap happens once firing stops.
                if (weaponHandler.currentWeapon.weaponType != Weapon.WeaponType.knife && !weaponHandler.currentWeapon.IsShooting && !dead)
                {
                    // The weapon is remembered before switching so the else branch can restore it
                    // when no enemy is in range.
                    weaponHandler.previousWeapon = weaponHandler.currentWeapon;
                    weaponHandler.SetWeaponKnife();
                    enemy = hit.transform;
                }
            }
            else
            {
                if (weaponHandler.currentWeapon.weaponType == Weapon.WeaponType.knife && !weaponHandler.currentWeapon.IsShooting && !dead)
                {
                    // Restores the remembered weapon, hides the knife object and clears both
                    // references.
                    weaponHandler.SetWeapon(weaponHandler.previousWeapon);
                    weaponHandler.knife.gameObject.SetActive(false);
                    weaponHandler.previousWeapon = null;
                    enemy = null;
                }
            }
        }
    }                  
    #endregion

    /// <summary>
    /// Set to the enemy found in knife range and cleared when none remains.
    /// </summary>
    public Transform enemy;
    public DeathType deathType;

    /// <summary>
    /// Raised by the attack branch of OnStateChange with the current facing direction.
    /// </summary>
    public event FireHandler fire;
    public delegate void FireHandler(bool facing_right);
}
