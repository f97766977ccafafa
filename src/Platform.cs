/*
 * One platform the player bounces on, with its state kept in isUp, isDown and isMoving: standing
 * at y = -0.2 × view height, sunk to y = -0.5 × view height, or tweening between them.
 * PlatformsManager sinks and raises platforms, and each rise may roll a bonus or malus shown as
 * text. When the player lands, DOPickedUp applies the platform's points to the GameManager, sinks
 * it and asks the manager to move others. The collider is enabled only while the platform stands,
 * so the player's landing raycast never finds a moving or sunk platform.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Platform : MonoBehaviour
{
    private GameManager gm;
    private PlatformsManager pm;
    private Player _player;
    public SpriteRenderer spriteTop;
    public SpriteRenderer spriteMiddle;
    public SpriteRenderer spriteBottom;

    [NonSerialized]
    public bool isUp;

    [NonSerialized]
    public bool isDown;

    [NonSerialized]
    public bool isMoving;

    private TextMesh textMesh;
    public PlatformType platformType;

    public Collider2D _collider;

    private void Awake()
    {
        _collider = GetComponentInChildren<Collider2D>();
        gm = FindObjectOfType<GameManager>();
        pm = FindObjectOfType<PlatformsManager>();
        _player = FindObjectOfType<Player>();
        // The text child is found even when inactive, then hidden until a bonus or malus is set.
        textMesh = GetComponentInChildren<TextMesh>(true);
        platformType = PlatformType.Nothing;
        textMesh.gameObject.SetActive(false);
    }

    private void Start()
    {
        isUp = true;

        // With an orthographic size of 5 the view is 10 units tall, so a standing platform sits at
        // y = -2 and a sunk one at y = -5.
        float height = 2 * Camera.main.orthographicSize;
        SetPosY(-height * .2f);
    }

    public float GetWidth()
    {
        return spriteTop.bounds.size.x;
    }

    public void SetPosX(float x)
    {
        transform.position = new Vector2(x, transform.position.y);
    }

    public void SetPosY(float y)
    {
        transform.position = new Vector2(transform.position.x, y);
    }

    #region MOVEMENT

    public void MoveDown()
    {
        float height = 2 * Camera.main.orthographicSize;
        isUp = false;
        isDown = false;
        isMoving = true;
        _collider.enabled = false;

        // DOKill stops any earlier tween on this transform so two moves never fight over its
        // position.
        transform.DOKill();
        transform.DOMoveY(-height / 2, .1f).SetDelay(.2f).OnComplete(() =>
        {
            isUp = false;
            isDown = true;
            isMoving = false;
            _collider.enabled = false;
            platformType = PlatformType.Nothing;
            textMesh.gameObject.SetActive(false);
        });
    }

    private void MoveDownPickedup()
    {
        float height = 2 * Camera.main.orthographicSize;
        isUp = false;
        isDown = false;
        isMoving = true;
        _collider.enabled = false;

        transform.DOKill();
        // A picked-up platform sinks over 0.3 s with a back ease, unlike the 0.2 s delay and 0.1 s
        // drop of MoveDown.
        transform.DOMoveY(-height / 2, .3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            isUp = false;
            isDown = true;
            isMoving = false;
            _collider.enabled = false;
            platformType = PlatformType.Nothing;
            textMesh.gameObject.SetActive(false);
        });
    }

    
    
    public void MoveUp()
    {
        // The bonus roll happens as the rise starts, so the label is already visible while the
        // platform comes up.
        ActivateBonus();
        
        float height = 2 * Camera.main.orthographicSize;
        isUp = false;
        isDown = false;
        isMoving = true;
        _collider.enabled = false;

        transform.DOKill();
        transform.DOMoveY(-height * .2f, .294f).OnComplete(() =>
        {
            isUp = true;
            isDown = false;
            isMoving = false;
            // The collider comes back only on arrival, which keeps the player's raycast from
            // landing on a rising platform.
            _collider.enabled = true;
        });
    }
    #endregion

    public void DOPickedUp()
    {
        switch (platformType)
        {
            case PlatformType.Nothing:
                DOPoint(1);
                break;
            case PlatformType.x2:
                DOPoint(2);
                break;
            case PlatformType.x5:
                DOPoint(5);
                break;
            case PlatformType.minus1:
                DOPoint(-1);
                break;
            case PlatformType.minus5:
                DOPoint(-5);
                break;
            default:
                break;
        }
        gm.PlaySound();
        // Sinking first clears isUp, so the manager's move logic no longer counts this platform as
        // standing.
        MoveDownPickedup();
        pm.MovePlatformLogic();
    }


    private void DOPoint(int num)
    {
        // Points and background effects are placed at the player's position, not the platform's.
        Vector2 pos = _player.transform.position;
        // A detached copy of the label pops to 1.3 times its size, shrinks to zero and is
        // destroyed, while the original label is hidden.
        var go = Instantiate(textMesh.gameObject);
        go.transform.parent = null;
        go.transform.position = textMesh.transform.position;
        go.transform.DOScale(go.transform.localScale * 1.3f, .3f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                go.transform.DOScale(Vector2.zero, .1f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    Destroy(go);
                });
            });

        platformType = PlatformType.Nothing;
        textMesh.gameObject.SetActive(false);

        // Each unit calls the manager once, so +5 raises point one step at a time five times, each
        // step updating speed and spawning a background.
        for (int i = 0; i < Mathf.Abs(num); i++)
        {
            if (num > 0)
            {
                gm.OnEarnPoint(pos);
            }
            else
            {
                gm.OnLosePoint(pos);
            }
        }
    }

    void ActivateBonus()
    {
        
        platformType = PlatformType.Nothing;
        // A first roll of 80 or more makes the platform special; a second roll below 70 then picks
        // a bonus, otherwise a malus.
        if (Util.GetRandomNumber(0, 100) >= 80)
        {
            if (Util.GetRandomNumber(0, 100) < 70)
                DOBonus();
            else
                DOMalus();
        }
        textMesh.gameObject.SetActive(platformType != PlatformType.Nothing);
    }

    void DOBonus()
    {
        if (Util.GetRandomNumber(0, 100) < 70)
        {
            platformType = PlatformType.x2;
            textMesh.text = "+2";
        }
        else
        {
            platformType = PlatformType.x5;
            textMesh.text = "+5";
        }
    }

    void DOMalus()
    {
        if (Util.GetRandomNumber(0, 100) < 70)
        {
            // A malus is dropped when the score is too low: at 5 points -1 still applies, but -5
            // leaves the platform plain.
            if (gm.point <= 2)
                return;
            platformType = PlatformType.minus1;
            textMesh.text = "-1";
        }
        else
        {
            if (gm.point <= 5)
                return;
            platformType = PlatformType.minus5;
            textMesh.text = "-5";
        }
    }
}
