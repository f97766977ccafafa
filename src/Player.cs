/*
 * Bounces the player with an endless up-and-down tween and steers it sideways with physics forces.
 * Each half-bounce ends in OnComplete, which toggles isMovingUp and, at the bottom after the game
 * has started, raycasts for a platform: a hit scores that platform, while a miss with a positive
 * score ends the game. Input events only set moveLeft and moveRight, which OnUpdate turns into
 * force on every tween update.
 */
using DG.Tweening;
using UnityEngine;

public class Player : MonoBehaviour
{
    private GameManager gm;
    private Rigidbody2D _rigidBody;

    public bool isMovingUp;
    public bool moveLeft;
    public bool moveRight;


    void Awake()
    {
        _rigidBody = GetComponent<Rigidbody2D>();
        gm = FindObjectOfType<GameManager>();
    }

    private void Start()
    {
        float height = 2 * Camera.main.orthographicSize; 
        transform.position = new Vector2(0, height * .3f);
        // The player starts at y = 0.3 × view height and yoyos down to a standing platform's y
        // plus a third of its sprite height, each half taking 0.5 s.
        transform.DOMoveY(-height * .2f + GetComponent<SpriteRenderer>().bounds.size.y / 3f, .5f).SetLoops(-1, LoopType.Yoyo)
            .SetEase(Ease.InQuad)
            .OnUpdate(OnUpdate).OnStepComplete(OnComplete);
    }

    public void DOEnableTouch()
    {
        InputTouch.OnTouchedDown += OnTouchedDown;
        InputTouch.OnTouchedUp += OnTouchedUp;
    }
    
    private void OnDisable()
    {
        InputTouch.OnTouchedDown -= OnTouchedDown;
        InputTouch.OnTouchedUp -= OnTouchedUp;
    }
    
    private void GameOver()
    {
        // KillAll also stops the bounce tween, so the fall and fade run alone, and the game
        // manager's handler fires as the fade starts.
        DOTween.KillAll();
        Camera cam = Camera.main;
        
        float height = 2 * cam.orthographicSize;
        transform.DOMoveY(-height, .5f).SetEase(Ease.Linear);
        GetComponent<SpriteRenderer>().DOFade(0, .5f).OnStart(gm.OnGameOver);
    }

    private void OnTouchedDown(TouchDirection td)
    {
        // Direction none, sent by non-arrow keys, leaves the current steering unchanged.
        if (td == TouchDirection.left)
        {
            
            moveLeft = true;
            moveRight = false;
        }
        else if (td == TouchDirection.right)
        {
            
            moveLeft = false;
            moveRight = true;
        }
    }

    private void OnTouchedUp()
    {
        moveLeft = false;
        moveRight = false;
    }

    private void OnUpdate()
    {
        Vector2 moveVector = Vector2.zero;
        if (moveLeft)
        {
            moveVector.x = -300;
        }
        if (moveRight)
        {
            moveVector.x = 300;
        }
        // Horizontal speed is capped at 1000 either way, and no force is added in an update that
        // hits the cap.
        if (Mathf.Abs(_rigidBody.velocity.x) > 1000)
        {
            _rigidBody.velocity = new Vector2(Mathf.Sign(_rigidBody.velocity.x) * 1000, _rigidBody.velocity.y);
        }
        else
        {
            _rigidBody.AddForce(moveVector);
        }
    }

    private void OnComplete()
    {
        if (gm.isStarted && !isMovingUp)
        {
            // The player's own collider is turned off so the downward ray from 1 unit above
            // doesn't hit it; with a score of zero or less a miss doesn't end the game.
            GetComponent<Collider2D>().enabled = false;
            var hit = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y + 1), -Vector2.up);
            if (gm.point > 0 && hit.collider == null)
                GameOver();
            else
            {
                if (hit.collider != null)
                    hit.collider.GetComponentInParent<Platform>().DOPickedUp();
                GetComponent<Collider2D>().enabled = true;
            }
        }

        // The first step completes at the bottom, where isMovingUp is still false, and it flips to
        // true for the rise.
        isMovingUp = !isMovingUp;
    }
}
