/*
 * Holds the score and drives the start and game-over flow. Start shows the intro UI and, off
 * mobile, waits for the first key press to call DOStart, which gives input to the player and swaps
 * intro for in-game UI. Platforms change point through OnEarnPoint and OnLosePoint, and the point
 * setter refreshes the text and speeds up game time. The player calls OnGameOver, which saves the
 * score, counts game overs and reloads the level from the game-over sound's callback.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public bool isStarted;
    private SoundManagerr _sm;
    private Player _player;
    public GameObject backgroundPrefab;
    [SerializeField] private int m_point;

    public Button buttonStart;
    public CanvasGroup[] canvasGroupsIntro;
    public CanvasGroup[] canvasGroupsInGame;
    public Text pointText;
    
    public int point
    {
        get => m_point;
        set
        {
            m_point = value;
            pointText.text = value.ToString();
            // Game speed grows with the score: at 150 points time runs at 1 + 150/300 = 1.5 times
            // normal.
            Time.timeScale = 1 + value / 300f;
        }
    }
    
    private void Awake()
    {
        // DOTween is initialised only within the first second after startup; KillAll then stops
        // any tween still running before this scene starts new ones.
        if (Time.realtimeSinceStartup < 1)
        {
            DOTween.Init();
        }
        DOTween.KillAll();

        Application.targetFrameRate = 60;
        GC.Collect();
        Resources.UnloadUnusedAssets();


        _sm = FindObjectOfType<SoundManagerr>();
        _player = FindObjectOfType<Player>();
        point = 0;
    }

    private void Start()
    {
        foreach (var item in canvasGroupsIntro)
        {
            item.gameObject.SetActive(true);
            item.alpha = 1;
        }
        foreach (var item in canvasGroupsInGame)
        {
            item.gameObject.SetActive(false);
            item.alpha = 0;
        }

        pointText.text = "0";
        if (!Application.isMobilePlatform)
        {
            // Off mobile, the first key press starts the game, and the handler unsubscribes itself
            // so this happens once; the start button is hidden.
            InputTouch.OnTouchedDown += OnTouchedDown;
            buttonStart.onClick.RemoveAllListeners();
            buttonStart.gameObject.SetActive(false);
        }
    }

    private void OnTouchedDown(TouchDirection td)
    {
        InputTouch.OnTouchedDown -= OnTouchedDown;
        DOStart();
    }

    public void PlaySound()
    {
        _sm.PlayPointSound(point);
    }

    public void DOStart()
    {
        _player.DOEnableTouch();
        isStarted = true;
        foreach (var item in canvasGroupsIntro)
        {
            
            // Each intro group is deactivated only after its one-second fade ends, while in-game
            // groups are activated first so their fade-in is visible.
            item.DOFade(0, 1).OnComplete(()=>
            {
                item.gameObject.SetActive(false);
            });
        }
        
        foreach (var item in canvasGroupsInGame)
        {
            item.gameObject.SetActive(true);
            item.DOFade(1, 1);
        }
    }

    public void OnEarnPoint(Vector2 pos)
    {
        point++;
        // The background effect is spawned only while the score is above zero after the increment.
        if (point > 0)
        {
            var go = Instantiate(backgroundPrefab);
            go.GetComponent<BackgroundAnim>().Init(Util.GetRandomColor(), pos);
        }
    }

    public void OnLosePoint(Vector2 pos)
    {
        point--;
        var go = Instantiate(backgroundPrefab);
        go.GetComponent<BackgroundAnim>().InitReverse(Util.GetRandomColor(), pos);
    }

    public void OnGameOver()
    {
        Util.SetLastScore(point);
        ShowAds();
        // The level reload waits for the sound manager's callback, which fires partway through the
        // game-over clip.
        _sm.PlayGameOverSound(()=>
        {
            Util.ReloadLevel();
        });
    }

    public int numberOfPlayToShowInterstitial = 5;
    public string VerySimpleAdsURL = "http://u3d.as/oWD";

    public void ShowAds()
    {
        // Game overs are counted across sessions in PlayerPrefs; with the default of 5, the fifth
        // one logs the notice and resets the count to 0.
        int gamesOver = PlayerPrefs.GetInt("GAMEOVER_COUNT", 0);
        gamesOver++;

        PlayerPrefs.SetInt("GAMEOVER_COUNT", gamesOver);
        PlayerPrefs.Save();
        if (gamesOver >= numberOfPlayToShowInterstitial)
        {
            Debug.LogWarning("To show ads, please have a look to Very Simple Ad on the Asset Store, or go to this link: "+VerySimpleAdsURL);
            Debug.LogWarning("Very Simple Ad is already implemented in this asset");
            Debug.LogWarning("Just import the package and you are ready to use it and monetize your game!");
            Debug.LogWarning("Very Simple Ad : "+VerySimpleAdsURL);
            PlayerPrefs.SetInt("GAMEOVER_COUNT", 0);
        }
        else
        {
            PlayerPrefs.SetInt("GAMEOVER_COUNT", gamesOver);
        }

        PlayerPrefs.Save();
    }
}
