/*
 * Moves the runner along a three-lane track through a CharacterController. While in game, each
 * frame reads swipes from MobileInput, steers toward the chosen lane, handles jump, slide and fast
 * drop using a ground raycast, and moves forward at zSpeed. Collisions drain a hit-point pool that
 * refills slowly; when it is empty the run stops and GameManager.GameOver follows a second later.
 * Fly lifts the runner, StableFly starts GroundManager's sky section, and landing resets the fly
 * phase in both GroundManager and GameManager. InitGame must run before Update does anything, and
 * PauseGame and ResumeGame switch the same isInGame flag and the speed-up timer.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// desiredLane 0, 1 and 2 put the runner at x = -4, 0 and 4.
    /// </summary>
    private const float LANE_DISTANCE = 4.0f;

    private CharacterController controller;
    private int desiredLane;
    float verticalVelocity;
    /// <summary>
    /// Extra speed added by IncreaseSpeed; it raises both the climb and the descent rate of a
    /// flight.
    /// </summary>
    private float flySpeed;

    [SerializeField]
    private float jumpForce = 20f, gravity = 25f, speed = 10f, hitPoint = 0.3f;
    public float zSpeed = 10f;
    float initialSpeed;
    bool isInGame;
    Animator anim;
    bool sliding;

    /// <summary>
    /// Height recorded by InitGame; a flight's landing snaps the runner back to it.
    /// </summary>
    float initialYpos;
    /// <summary>
    /// Vertical speed while flying: 3 + flySpeed during the climb, then 0 once StableFly runs.
    /// </summary>
    float yPos;
    bool flying;

    /// <summary>
    /// Set by Move and cleared in Update when the runner reaches its lane, so swipes are ignored
    /// while a lane change is under way.
    /// </summary>
    public bool moved;
    bool gameOver;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        anim.speed = 1.3f;
        controller = GetComponent<CharacterController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isInGame && !gameOver)
        {
            // The refill runs once per frame, so it depends on frame rate: at 60 fps a 0.15 loss
            // takes about 2.5 seconds to recover.
            RecoverHitPoint();
            if (MobileInput.Instance.SwipeLeft)
            {
                Move(false);
                MoveSoundEffect.Instance.PlayWhipSound();
            }
            else if (MobileInput.Instance.SwipeRight)
            {
                Move(true);
                MoveSoundEffect.Instance.PlayWhipSound();
            }

            Vector3 targetPosition = Vector3.zero;
            switch (desiredLane)
            {
                case 0:
                    targetPosition = Vector3.left * LANE_DISTANCE;
                    break;
                case 1:
                    targetPosition = Vector3.zero;
                    break;
                case 2:
                    targetPosition = Vector3.right * LANE_DISTANCE;
                    break;
            }

            Vector3 moveVector = Vector3.zero;

            float diffPosX = targetPosition.x - transform.position.x;
            moveVector.x = (targetPosition - transform.position).normalized.x * speed;
            if (!flying)
            {
                if (isGrounded())
                {
                    // A small downward speed keeps the controller pressed onto the ground while it
                    // stands.
                    verticalVelocity = -1;
                    if (MobileInput.Instance.SwipeUp)
                    {
                        MoveSoundEffect.Instance.PlayJumpSound();
                        verticalVelocity = jumpForce;
                        anim.SetTrigger("Jump");
                    }
                    else if (MobileInput.Instance.SwipeDown && !sliding)
                    {
                        MoveSoundEffect.Instance.PlaySlideSound();
                        anim.SetTrigger("Slide");
                        sliding = true;
                        // A slide lasts 0.6 s; during it a TopCollider hit turns that collider
                        // into a trigger instead of crashing.
                        Invoke("StopSliding", 0.6f);
                    }
                }
                else
                {
                    verticalVelocity -= (gravity * Time.deltaTime);
                    // While airborne, gravity pulls the speed down from jumpForce until the runner
                    // lands. A down swipe sets it to -jumpForce for a fast drop.
                    if (MobileInput.Instance.SwipeDown)
                    {
                        verticalVelocity = -jumpForce;
                        anim.SetTrigger("Slide");
                        sliding = true;
                        Invoke("StopSliding", 0.6f);
                    }
                }
            }
            moveVector.y = verticalVelocity;
            moveVector.z = zSpeed;

            // The Translate is skipped only when x already matches the lane exactly.
            if (diffPosX < 0 || diffPosX > 0) {
                if (transform.position.x > targetPosition.x || transform.position.x < targetPosition.x)
                {
                    // Each frame covers a share of the remaining gap: with speed 10 at 60 fps that
                    // is about a sixth of it, so x eases toward the lane.
                    transform.Translate(new Vector3(((targetPosition.x - transform.position.x) * speed), 0, 0) * Time.deltaTime);
                }
            }

            if (flying)
            {
                // While flying, yPos sets the vertical speed and the jump and gravity logic above
                // is skipped.
                moveVector.y = yPos;
                // The descent starts once the runner passes GroundManager's last sky z; a value of
                // 0 there means no sky end has been set yet.
                if (transform.position.z >= GroundManager.Instance.lastzSkyPos && GroundManager.Instance.lastzSkyPos != 0)
                {
                    if(yPos == 0)
                    {
                        anim.SetTrigger("StopFlying");
                    }
                    // For example, with flySpeed 2 and yPos 0 the runner drops at 17 units per
                    // second.
                    moveVector.y -= 15 + flySpeed;
                    // On landing, y is clamped back to initialYpos and both managers leave the
                    // flying phase.
                    if(transform.position.y <= initialYpos)
                    {
                        if(transform.position.y < initialYpos)
                        {
                            transform.position = new Vector3(transform.position.x, initialYpos, transform.position.z);
                        }
                        flying = false;
                        GroundManager.Instance.ResetFlyState();
                        GameManager.Instance.ResetPhase();
                    }
                }
            }

            controller.Move(moveVector * Time.deltaTime);

            // Altitude is kept within -0.16 to 8.5 after every move.
            if (transform.position.y > 8.5f)
            {
                transform.position = new Vector3(transform.position.x, 8.5f, transform.position.z);
            }

            if (transform.position.y < -0.16f)
            {
                transform.position = new Vector3(transform.position.x, -0.16f, transform.position.z);
            }

            // Once the runner is within a small distance of its lane's x, Move takes the next swipe
            // again. x only nears the lane's x, so an exact match would never hold.
            if(Mathf.Abs(transform.position.x - targetPosition.x) < 0.1f)
            {
                moved = false;
            }
        }
    }

    void StopSliding()
    {
        sliding = false;
    }

    void Move(bool right)
    {
        // From lane 0 a left swipe, or from lane 2 a right swipe, leaves desiredLane unchanged but
        // still sets moved.
        if (moved)
        {
            return;
        }
        if (!right)
        {
            if(desiredLane == 1)
            {
                desiredLane = 0;
            }else if(desiredLane == 2)
            {
                desiredLane = 1;
            }
        }
        else
        {
            if(desiredLane == 1)
            {
                desiredLane = 2;
            }else if(desiredLane == 0)
            {
                desiredLane = 1;
            }
        }
        moved = true;
    }

    public void InitGame()
    {
        anim.SetTrigger("Run");
        desiredLane = 1;
        isInGame = true;
        initialYpos = transform.position.y;
        // The speed ramp starts only once the tutorial has reached stage 6; before that zSpeed
        // keeps its inspector value.
        if(SaveManager.Instance.state.tutorial >= 6)
        {
            InitIncreaseSpeed();
        }
    }

    public void InitIncreaseSpeed()
    {
        zSpeed = 24;
        // After 20 s both speeds rise by 0.4 every 5 s; for example zSpeed 24 becomes 24.4 at 20 s
        // and 26 at 40 s.
        InvokeRepeating("IncreaseSpeed", 20, 5);
    }

    void IncreaseSpeed()
    {
        zSpeed += 0.4f;
        flySpeed += 0.4f;
    }

    bool isGrounded()
    {
        // The ray starts 1.5 above the bottom of the controller's bounds and is cast 1.5 down, so
        // it reaches exactly to the bottom and finds only ground touching the runner.
        Ray ray = new Ray(new Vector3(controller.bounds.center.x, (controller.bounds.center.y - controller.bounds.extents.y + 1.5f),
            controller.bounds.center.z), Vector3.down);
        Debug.DrawRay(ray.origin, ray.direction);
        if (Physics.Raycast(ray, 1.5f))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // The tag decides the outcome; hits on any other tag do nothing.
        switch (hit.gameObject.tag)
        {
            case "JumpableObstacle":
                Crash();
                break;
            case "TopCollider":
                if (sliding){
                    // Once it is a trigger, this collider no longer blocks the runner at all.
                    hit.gameObject.GetComponent<BoxCollider>().isTrigger = true;
                }
                else{
                    Crash();
                }
                break;
            case "Obstacle":
                Crash();
                break;
        }
    }

    void Crash()
    {
        hitPoint -= 0.15f;
        // The gameOver check stops later crashes from scheduling game over again.
        if(hitPoint <= 0 && !gameOver)
        {
            gameOver = true;
            speed = 0;
            anim.SetTrigger("Fall");
            PauseGame();
            // GameManager.GameOver runs one second after the fall starts.
            Invoke("ExecuteGameOver", 1f);
        }
    }

    void ExecuteGameOver()
    {
        GameManager.Instance.GameOver();
    }

    void RecoverHitPoint()
    {
        if(hitPoint < 0.3)
        {
            hitPoint = Mathf.Min(hitPoint + 0.001f, 0.3f);
        }
    }

    public void PauseGame()
    {
        isInGame = false;
        CancelInvoke("IncreaseSpeed");
    }

    public void ResumeGame()
    {
        // Restores the lane speed that Crash set to 0 and, unless flying, puts y back to 0; the
        // speed-up timer restarts with a 10 s first delay, and zSpeed keeps the value it had
        // reached.
        speed = 10;
        if (!flying)
        {
            anim.SetTrigger("Run");
            transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        }
        isInGame = true;
        gameOver = false;
        InvokeRepeating("IncreaseSpeed", 10, 5);
    }

    public void Fly()
    {
        anim.ResetTrigger("StopFlying");
        flying = true;
        // The climb grows with difficulty: at flySpeed 0 the runner rises 3 units per second for 3
        // s until StableFly, held at 8.5 by the clamp in Update.
        yPos = 3 + flySpeed;
        Invoke("StableFly", 3);
        GetComponent<Animator>().SetTrigger("Fly");
    }

    void StableFly()
    {
        yPos = 0;
        // The sky section is generated starting 2 units ahead of the runner's current z.
        GroundManager.Instance.zSkyPos = transform.position.z + 2;
        GroundManager.Instance.GenerateSky();
    }

    public bool IsFlying()
    {
        return flying;
    }

    public float GetAltitude()
    {
        return transform.position.y;
    }

    public void GoBackToIdle()
    {
        anim.SetTrigger("Idle");
        gameOver = false;
        isInGame = false;
    }

}
