/*
 * Drives one pooled miner figure in a room. Each frame, Update shows or hides its Spine-animated
 * model according to RoomController.IsShow, then steps a state machine that walks the figure
 * between random points, plays body animations and sets a face emotion from the room's TotalHappy.
 * Positions are in the parent's local space, and z is always derived from y by CaculateY. Init
 * must run before Update, because both read Controller. While working, the miner may raise a
 * PrisonerRequest, and EndRequest allows the next one. Subclasses override Work, OnWorkdUpdate and
 * Init to change the work routine.
 */
using UnityEngine;


public class Miner : MonoBehaviour
{
    public enum STATE
    {
        MOVE,
        WORK,
        IDLE,
        SLEEP,
        ANGRY,
        RUN,
        FIGHT,
    }

    public enum EMOTION
    {
        HAPPY,
        SMILE,
        NORMAL,
        SAD,
        ANGRY,
        SLEEP,
        STOP
    }

    public Animator anim;
    public Transform top;

    private EMOTION emotion;
    protected Vector3 destination;
    protected Transform model;
    private RoomController controller;
    public bool firstAppear;
    /// <summary>
    /// Holds the last requested animation name even while no model exists, so a freshly spawned
    /// model or OnEnable can resume it.
    /// </summary>
    private string currentAnim = "move";
    private int typeModel;

    /// <summary>
    /// These are the constants for CaculateY. yBase is the z returned when y equals zBase (-0.02),
    /// which is also the top of the random y range. angelBase is a slope in degrees.
    /// </summary>
    protected float yBase = 0.33f;
    protected float zBase = 0 - 0.02f;
    protected float angelBase = 30;
    protected float rotation = 1;

    float attackTime;
    int damage;

    [System.NonSerialized]
    public Enemy target;

    protected STATE state = STATE.IDLE;

    /// <summary>
    /// isRequest blocks new requests until EndRequest. requestTime counts down between attempts,
    /// and it ticks only in WORK.
    /// </summary>
    bool isRequest;
    float requestTime;

    public EMOTION Emotion
    {
        get
        {
            return emotion;
        }

        // Only a real change replays the emotion clip, so UpdateEmotion can call ChangeEmotion
        // every frame without restarting it.
        set
        {
            if (emotion != value)
            {
                emotion = value;
                OnChangeEmotion();
            }
        }
    }

    public RoomController Controller
    {
        get
        {
            return controller;
        }

        set
        {
            controller = value;
        }
    }

    protected float timeMove;
    protected int animationSpeed = 1;

    /// <summary>
    /// Plays the state named after the emotion on animator layer 1 at normalized time 1. The face
    /// jumps to that clip's end, separate from the body clips played on layer 0.
    /// </summary>
    private void OnChangeEmotion()
    {
        if(anim != null) anim.Play(this.emotion.ToString(), 1, 1);
    }

    /// <summary>
    /// Places the miner at a random point at once, so it starts without walking. typeModel is 0 or
    /// 1 because the integer Random.Range excludes its maximum; it selects the model prefab and the
    /// top offset. The first request comes after 5 to 14 seconds of work.
    /// </summary>
    public virtual void Init(RoomController pController)
    {
        Controller = pController;
        ChangeMovePos();
        transform.localPosition = destination;

        typeModel = Random.Range(0, 2);

        if(typeModel == 1)
        {
            top.localPosition = Vector3.forward * -0.3f;
        }
        else
        {
            top.localPosition = Vector3.forward * -0.25f;
        }
        animationSpeed = 1;
        isRequest = false;
        requestTime = Random.Range(5, 15);
    }    

    public void Idle()
    {
        state = STATE.IDLE;
        PlayAnimation("idle");
    }

    public void Sleep()
    {
        state = STATE.SLEEP;
        PlayAnimation("idle");
        ChangeEmotion(EMOTION.SLEEP);
    }

    public void Angry()
    {
        state = STATE.ANGRY;
        PlayAnimation("move");
        ChangeMovePos();
    }
    protected virtual void ChangeMovePos()
    {
        destination = new Vector3(Random.Range(-0.4f, 0.7f), Random.Range(-0.3f, zBase), 0);
        ChangeMovePos(destination);
    }

    /// <summary>
    /// Sets the target and derives its z, then turns the model to face it. An x equal to the
    /// current x counts as leftward (-1).
    /// </summary>
    protected virtual void ChangeMovePos(Vector3 des)
    {
        destination = des;
        destination.z = CaculateY(destination);

        if (destination.x > transform.localPosition.x)
        {
            rotation = 1;
        }
        else
        {
            rotation = -1;
        }

        if (model != null)
        {
            model.localScale = new Vector3(rotation, 1, 1);
        }
    }
    /// <summary>
    /// z = yBase + tan(angelBase) * (zBase - y). For y = -0.3, zBase - y = 0.28 and tan 30° ≈
    /// 0.577, so z ≈ 0.33 + 0.162 = 0.492. For y = zBase, z = 0.33.
    /// </summary>
    public float CaculateY(Vector3 pos)
    {
        float delta_z = pos.y;
        float pitagory = zBase - delta_z;

        float delta_y = Mathf.Tan((angelBase * Mathf.PI / 180)) * pitagory;

        return yBase + delta_y;
    }

    public virtual void OnMoveUpdate()
    {
        UpdateEmotion();
        if (Vector3.Distance(transform.localPosition, destination) < 0.1f)
        {
            Work();
        }
        else
        {
            MoveToDes();
        }
    }

    /// <summary>
    /// The base work is a timer: after timeMove seconds (8 to 15, set by Work), the miner picks a
    /// new spot and walks again.
    /// </summary>
    public virtual void OnWorkdUpdate()
    {
        timeMove -= Time.deltaTime;
        if (timeMove <= 0)
        {
            BackToMove();
        }       
    }

    /// <summary>
    /// A model exists only while the room is shown: one is spawned from GamePool when the room is
    /// shown and returned when it is hidden. State updates keep running while the room is hidden. A
    /// null Controller throws here.
    /// </summary>
    public virtual void CheckAnimatorVisible()
    {
        if (Controller.IsShow)
        {
            if (model == null)
            {
                model = MyPool.SpawnObj("GamePool", "miner_model" + typeModel, transform);

                // A first appearance starts the model one unit down at triple scale, and the
                // easing at the end of Update slides and shrinks it into place.
                if(firstAppear == false)
                {
                    model.localPosition = Vector3.zero;
                    model.localScale = new Vector3(rotation, 1, 1);
                }
                else
                {
                    model.localPosition = new Vector3(Random.Range(-0.1f, 0.1f), -1, Random.Range(-0.1f, 0.1f));
                    model.localScale = new Vector3(rotation, 1, 1) * 3;
                    firstAppear = false;
                }
                
                model.localEulerAngles = Vector3.zero;

                anim = model.GetChild(0).GetComponent<Animator>();

                anim.Play(currentAnim);
                var sk = anim.GetComponent<Spine.Unity.SkeletonAnimator>().Skeleton;
                // The skin number is the mine index plus 1, written with two digits: index 0 gives
                // Skin01 and index 9 gives Skin10.
                sk.SetSkin("Skin" + (GameManager.CurrentMineIndex + 1).ToString("00"));
                sk.SetToSetupPose();

                OnChangeEmotion();
            }
            animationSpeed = Controller.State == RoomController.ROOM_STATE.BOOST ? 2 : 1;
            if (animationSpeed != anim.speed)
            {
                anim.speed = animationSpeed;
            }
        }
        else
        {
            if (model != null)
            {
                MyPool.DespawnObj("GamePool", model);
                model = null;
                anim = null;
            }
        }
    }
    void Update()
    {
        CheckAnimatorVisible();

        switch (state)
        {
            case STATE.MOVE:
                UpdateEmotion();
                OnMoveUpdate();
                break;
            case STATE.IDLE:
                UpdateEmotion();
                break;
            case STATE.WORK:
                UpdateEmotion();
                UpdateRequest();
                OnWorkdUpdate();
                break;
            case STATE.FIGHT:
                OnFightUpdate();
                break;
            case STATE.RUN:
                // Moves left at one unit per second, times animationSpeed, until x reaches -1.1.
                if(transform.localPosition.x > -1.1f)transform.localPosition -= Vector3.right * Time.deltaTime * animationSpeed;
                break;
            case STATE.ANGRY:
                // On arrival the miner faces left and shows STOP, and it stays there until another
                // state is set.
                if (Vector3.Distance(transform.localPosition, destination) < 0.1f)
                {
                    rotation = -1;
                    if (model != null && model != null)
                    {
                        model.localScale = new Vector3(rotation, 1, 1);
                    }
                    ChangeEmotion(EMOTION.STOP);
                }
                else MoveToDes();

                break;
        }
        // Eases the model toward local zero and toward the facing scale. Position moves a
        // deltaTime fraction per frame and scale moves three times faster; each snaps once it is
        // within 0.05.
        Vector3 modelRotation = new Vector3(rotation, 1, 1);
        if(model!= null)
        if (model.localPosition != Vector3.zero || model.localScale != modelRotation)
        {
            if (Vector3.Distance(model.localPosition, Vector3.zero) > 0.05f)
            {
                model.localPosition = Vector3.Lerp(model.localPosition, Vector3.zero, Time.deltaTime);
            }
            else
            {
                model.localPosition = Vector3.zero;
            }

            if (Vector3.Distance(model.localScale, modelRotation) > 0.05f)
            {
                model.localScale = Vector3.Lerp(model.localScale, modelRotation, Time.deltaTime * 3);
            }
            else
            {
                model.localScale = modelRotation;
            }
        }
    }

    /// <summary>
    /// When the timer expires, a request is tried and the timer is reset to 10 to 30 seconds,
    /// whether or not a request was made.
    /// </summary>
    void UpdateRequest()
    {
        requestTime -= Time.deltaTime;
        if(requestTime < 0)
        {
            requestTime = Random.Range(10f, 30f);
            if(!isRequest) Request();
        }
    }

    /// <summary>
    /// Moves one third of a unit per second along the straight line, z included, and a boosted room
    /// (animationSpeed 2) doubles this.
    /// </summary>
    protected void MoveToDes()
    {
        Vector3 direct = (destination - transform.localPosition).normalized;
        transform.localPosition += direct * Time.deltaTime / 3 * animationSpeed;
    }

    /// <summary>
    /// Happiness thresholds: 75 and above is HAPPY, above 50 is SMILE, above 25 is NORMAL, above 10
    /// is SAD, otherwise ANGRY. For example, exactly 50 gives NORMAL and exactly 10 gives ANGRY.
    /// </summary>
    void UpdateEmotion()
    {
        if (Controller.TotalHappy >= 75)
        {
            ChangeEmotion(EMOTION.HAPPY);
        }
        else if(Controller.TotalHappy > 50)
        {
            ChangeEmotion(EMOTION.SMILE);
        }
        else if (Controller.TotalHappy > 25)
        {
            ChangeEmotion(EMOTION.NORMAL);
        }
        else if (Controller.TotalHappy > 10)
        {
            ChangeEmotion(EMOTION.SAD);
        }
        else
        {
            ChangeEmotion(EMOTION.ANGRY);
        }
    }

    void FindTarget()
    {
        if (GameManager.instance.MonsterEvent != null && GameManager.instance.MonsterEvent.listEnemy.Count >0)
        {
            target = GameManager.instance.MonsterEvent.listEnemy[0];
            destination = target.fightPos;
        }        
    }

    /// <summary>
    /// Fight movement only closes the x gap and ignores y. Once aligned, a null target stops it. A
    /// target more than 0.4 to the right makes it idle facing right. Otherwise it swings once per
    /// second and shows the damage number as screen text one unit up and right of the miner.
    /// </summary>
    void OnFightUpdate()
    {
        UpdateEmotion();
        if (target != null && !target.gameObject.activeSelf)
        {
            FindTarget();
        }

        if (Mathf.Abs(transform.localPosition.x - destination.x) < 0.1f)
        {
            if (target != null)
            {
                if (target.transform.localPosition.x - transform.localPosition.x > 0.4f)
                {
                    rotation = 1;
                    if (model != null)
                    {
                        model.localScale = new Vector3(rotation, 1, 1);
                    }
                    if (currentAnim != "idle") PlayAnimation("idle");
                    return;
                }
            }
            else
            {
                return;
            }

            if (attackTime <= 0)
            {
                rotation = 1;
                if (model != null)
                {
                    model.localScale = new Vector3(rotation, 1, 1);
                }
                PlayAnimation("attack");
                Vector3 pos = transform.position + Vector3.right * 1 + Vector3.up * 1;
                pos = Camera.main.WorldToScreenPoint(pos);
                GameManager.instance.ShowText(damage.ToString(), pos, Color.white);
                attackTime = 1;
            }
            else
            {
                attackTime -= Time.deltaTime;
            }
        }
        else
        {
            Vector3 direct = (destination - transform.localPosition).normalized;
            transform.localPosition += Vector3.right * direct.x * Time.deltaTime / 3 * animationSpeed;
        }
    }

    /// <summary>
    /// Clears the target; FindTarget runs only to replace a non-null, inactive target, so the miner
    /// waits at des until target is set elsewhere.
    /// </summary>
    public void Fight(int damage, Vector3 des)
    {
        target = null;
        this.damage = damage;
        ChangeMovePos(des);
        state = STATE.FIGHT;
        ChangeEmotion(EMOTION.NORMAL);
        PlayAnimation("move");
    }

    public Vector3 Fight(int damage)
    {
        Vector3 des = new Vector3(Random.Range(-0.4f, 0.7f), Random.Range(-0.3f, zBase), 0);
        Fight(damage, des);
        return des;
    }

    public virtual void Work()
    {
        state = STATE.WORK;
        PlayAnimation("work");
        timeMove = Random.Range(8f, 15f);
    }

    /// <summary>
    /// Restarts layer 0 only when the animator is not already in that state, so repeated calls do
    /// not reset the clip.
    /// </summary>
    protected void PlayAnimation(string name)
    {
        if (anim != null)
        {
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName(name)) anim.Play(name, 0, 0f);
        }
        currentAnim = name;
    }

    protected virtual void BackToMove()
    {
        state = STATE.MOVE;
        PlayAnimation("move");
        ChangeMovePos();
    }

    public void ChangeEmotion(EMOTION typeEmotion)
    {
        Emotion = typeEmotion;
    }

    /// <summary>
    /// Returns the model first and then the miner itself to GamePool, with Controller cleared.
    /// </summary>
    public virtual void Reset()
    {
        Controller = null;

        if (model != null)
        {
            MyPool.DespawnObj("GamePool", model);
            model = null;
            anim = null;
        }
        
        MyPool.DespawnObj("GamePool", transform);
    }

    private void OnEnable()
    {
        PlayAnimation(currentAnim);

        OnChangeEmotion();
    }

    public void Run()
    {
        state = STATE.RUN;
        PlayAnimation("move");
        rotation = -1;
        if (model != null)
        {
            model.localScale = new Vector3(rotation, 1, 1);
        }
    }

    /// <summary>
    /// A regular request needs CanRequest and advances the room's requestIndex. Otherwise, if the
    /// room is unhappy and DALVEREX_FormulaSystem allows it, a gift request (last Init argument
    /// true) is made without advancing the index. If neither applies, isRequest stays false and
    /// UpdateRequest retries later.
    /// </summary>
    public void Request()
    {
        if (Controller.CanRequest())
        {
            isRequest = true;
            Transform pf = MyPool.SpawnObj("UI", "PrisonerRequest", GameManager.instance.requestView);
            PrisonerRequest request = pf.GetComponent<PrisonerRequest>();
            request.Init(this, Controller, Controller.requestIndex, false);
            GameManager.instance.listRequest.Add(request);
            Controller.NextRequestIndex();
        }
        else if(Controller.IsRoomNotHappy() && DALVEREX_FormulaSystem.CanRequestGift())
        {
            isRequest = true;
            Transform pf = MyPool.SpawnObj("UI", "PrisonerRequest", GameManager.instance.requestView);
            PrisonerRequest request = pf.GetComponent<PrisonerRequest>();
            request.Init(this, Controller, Controller.requestIndex, true);
            GameManager.instance.listRequest.Add(request);
        }
    }

    public void EndRequest()
    {
        isRequest = false;
    }
}
