using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;

public class trapController : MonoBehaviour
{
    // Состояния ловушек
    public enum TrapStates
    {
        Idle,
        Loading,
        Active,
        Off
    }

    #region GameObjects,Components...

    public GameObject boomEffect;                         // Эффект взрыва

    public TrapStates currentState { get; set; }          // Текущее состояние ловушки
    public TrapStates previousState { get; set; }         // Предыдущее состояние ловушки
    public TrapStates newState { get; set; }              // Новое состояние ловушки

    private BoxCollider col;
    private Animator anim;

    #region Parameters

    public bool HasWorked;                                // Булевая переменная для проверки возможности нанесения урона персонажу

    public float damage;                                  // Колличество наносимого урона
    private AudioSource sound;                            // Используемый звук

    public float TimeIdle;                                // Выбранное время бездействия в Idle состоянии
    public float TimeActive;                              // Выбранное время нанесения урона в Active состоянии
    public float TimeLoading;                             // Выбранное время бездействия в Loading состоянии

    public List<float> idleSt = new List<float>();        // Время бездействия ловушки в Idle состоянии
    public List<float> loadingSt = new List<float>();     // Время бездействия ловушки в Loading состоянии
    public List<float> activeSt = new List<float>();      // Время нанесения урона в Ativee состоянии

    public LayerMask attackLayer;                         // Слой атаки
    public float hitDistance;                             // Дистанция, на которую ловушка опасна

    public bool visible;                                  // Задает параметр видимости игровых объектов в Sceene View
    public float dist;                                    // Расстояние, на котором слышно звук ловушки
    #endregion

    #endregion

    #region Animaion par.

    private int timeIdleId = -1;                          // Время бездействия ловушки в текущем состоянии Idle
    private int timeLoadingId = -1;                       // Время бездействия ловушки в текущем состоянии  Loading  
    private int timeActiveId = -1;                        // Время действия ловушки в текущем состоянии Active

    private int IdleState = -1;                           // Состояние ловушки Idle
    private int LoadingState = -1;                        // Состояние ловушки Loading
    private int ActiveState = -1;                         // Состояние ловушки Active
    private int OffState = -1;                            // Состояние ловушки Off

    // Словарь состояний ловушки
    public Dictionary<int, TrapStates> trapStateHash = new Dictionary<int, TrapStates>();

    #endregion

    #region Standart methods

    void Start()
    {
        // Получение доступа к компонентам и анимациям у присоединенного игрового объекта
        sound = GetComponent<AudioSource>();
        // The clip loops until a state change calls Stop.
        sound.clip = ResourcesController._Instance.trapSound;
        sound.loop = true;

        anim = GetComponent<Animator>();

        // Получение ID состояний ловушки
        timeIdleId = Animator.StringToHash("TimeIdle");
        timeLoadingId = Animator.StringToHash("TimeLoading");
        timeActiveId = Animator.StringToHash("TimeActive");

        IdleState = Animator.StringToHash("Base Layer.Idle");
        LoadingState = Animator.StringToHash("Base Layer.Loading");
        ActiveState = Animator.StringToHash("Base Layer.Active");
        OffState = Animator.StringToHash("Base Layer.Off");

        // Заполнение словаря состояний для ловушки
        GetAnomationStates_trap();

        // Writes the inspector times into the animator before the random picks below replace them.
        // The picked values reach the animator on the next Off state.
        AnimatorExtension.ResetTime(anim, timeIdleId, TimeIdle);
        AnimatorExtension.ResetTime(anim, timeActiveId, TimeActive);
        AnimatorExtension.ResetTime(anim, timeLoadingId, TimeLoading);

        // Предыдущее состояние ловушки - отключена
        previousState = TrapStates.Off;

        // Установка случайных параметров для ловушки из набора
        // параметров, которые мы задали в инспекторе игрового объекта ловушки
        TimeIdle = idleSt[Random.Range(0, idleSt.Count)];
        TimeActive = activeSt[Random.Range(0, activeSt.Count)];
        TimeLoading = loadingSt[Random.Range(0, loadingSt.Count)];
        damage = ResourcesController._Instance.TrapMineDamage;
    }
    #endregion

    #region State changes

    void Update()
    {
        // Reacting before the cycle means a new animator state is handled one frame after it
        // appears, and exactly once.
        OnStateChange(currentState);
        OnStateCicle();
    }

    // Вынесена отдельно для хранения состояний ловушек
    private void OnStateChange(TrapStates newState)
    {
        // Runs only on the first frame after a transition, since OnStateCicle syncs previousState
        // each frame.
        if (newState == previousState)
            return;

        // Every transition cuts the looping sound, so it only plays during Active.
        sound.Stop();

        switch (newState)
        {
            case TrapStates.Idle:
                {

                }
                break;

            case TrapStates.Loading:
                {

                }
                break;

            case TrapStates.Active:
                {
                    // Проигрываем звук
                    if (Vector2.Distance(PlayerPosition.position, transform.position) < dist) sound.Play();
                }
                break;

            case TrapStates.Off:
                {
                    // Reloads the chosen durations so the next Idle, Loading and Active cycle runs
                    // full length.
                    AnimatorExtension.ResetTime(anim, timeIdleId, TimeIdle);
                    AnimatorExtension.ResetTime(anim, timeActiveId, TimeActive);
                    AnimatorExtension.ResetTime(anim, timeLoadingId, TimeLoading);
                }
                break;
        }
    }

    // Проверка состояний ловушки
    private void OnStateCicle()
    {
        previousState = currentState;
        // Throws KeyNotFoundException if the animator is in any state other than the four
        // base-layer states registered.
        currentState = trapStateHash[anim.GetCurrentAnimatorStateInfo(0).fullPathHash];

        switch (currentState)
        {
            case TrapStates.Idle:
                {
                    // Counts down the animator's timer parameter for the current state.
                    AnimatorExtension.SubtractTime(anim, timeIdleId);
                }
                break;

            case TrapStates.Loading:
                {
                    AnimatorExtension.SubtractTime(anim, timeLoadingId);
                }
                break;

            case TrapStates.Active:
                {
                    AnimatorExtension.SubtractTime(anim, timeActiveId);

                    // The ray points along the trap's local up axis, up to hitDistance, and only
                    // sees attackLayer.
                    RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.up, hitDistance, attackLayer);

                    if (!hit) break;

                    if (hit.collider.CompareTag("Player") && !HasWorked)
                    {
                        // The object survives another 0.1 s and keeps casting during Active. This
                        // flag makes the damage, effect and sound happen only once.
                        HasWorked = true;
                        HitEffect();
                        // Set before TakeDamage so a resulting death records enemy as its cause.
                        hit.collider.GetComponent<MyPlayerController>().deathType = MyPlayerController.DeathType.enemy;
                        hit.collider.GetComponent<MyPlayerController>().TakeDamage(damage);
                        SceneController.Instance.cameraEffect.SetEffectTrigger();
                        SoundManager.Instance.effectSource.PlayOneShot(ResourcesController._Instance.explode);

                        Destroy(gameObject, 0.1f);
                    }
                }
                break;

            case TrapStates.Off:
                {

                }
                break;
        }
    }
    #endregion

    #region User's methods

    // Заполнение словоря состояний ловушки из
    // ContollerAnimator присоединенного игрового объекта
    public void GetAnomationStates_trap()
    {
        // Add throws on a duplicate key, so this must run once, after the state hashes are set in
        // Start.
        trapStateHash.Add(IdleState, TrapStates.Idle);
        trapStateHash.Add(ActiveState, TrapStates.Active);
        trapStateHash.Add(LoadingState,TrapStates.Loading);
        trapStateHash.Add(OffState, TrapStates.Off);
    }

    // Эффект взрыва
    public void HitEffect()
    {
        // z is forced to 0 so the effect sits on the 2D plane whatever the trap's depth.
        Vector3 _position = new Vector3(transform.position.x, transform.position.y, 0);
        Quaternion _rotation = Quaternion.Euler(0f, 0f, 0f);
        GameObject effect = Instantiate(boomEffect, _position, _rotation);
        // The effect is removed after 2 s, independent of the trap's own destruction.
        Destroy(effect, 2f);
    }
    #endregion
}
