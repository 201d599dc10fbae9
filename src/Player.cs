/*
 * Player plane that flies in with a tween, runs a Controller each frame and plays animation,
 * particle and audio effects. init, or reset for a later round, marks it alive, starts the engine
 * audio and tweens it sideways; when the tween ends, isReady turns true. fall hands over to the
 * controller and raises onFall. crash sets isDead, raises onCrash and plays one random crash
 * sound, hooking onCrashAudioOver to the audio manager's end event.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public event System.Action onFall, onCrash, onCrashAudioOver;

    private ParticleSystem cachedParticleSystem;
    private PlayerAnimator animator;

    private Controller controller;

    private bool isDead;
    private bool isActive;

    private Vector3 initialPosition;

    private AudioSource engineLoopAudio;

    public void init()
    {
        // Requests the game-over interstitial early so it can be ready when a run ends.
        HZInterstitialAd.fetch("Game Over");

        isDead = false;
        isActive = true;
        _isReady = false;
        // The controller is created only here and reset reuses it, so init must run before reset.
        controller = new UserController(transform);

        cachedParticleSystem = GetComponentInChildren<ParticleSystem>();
        animator = GetComponentInChildren<PlayerAnimator>();

        animator.init();

        AudioManager.instance.play(AudioIds.engineStart);
        engineLoopAudio = AudioManager.instance.playLooped(AudioIds.engineLoop);

        // Offset is minus the camera half-width plus 684; with orthographicSize 640 and aspect
        // 0.5625 that is -360 + 684 = 324.
        var tweenX = -(Camera.main.orthographicSize * Camera.main.aspect) + 684f;
        initialPosition = transform.position;

        // When the tween ends it calls onTweenComplete on this object, which sets _isReady.
        iTween.MoveBy(gameObject,iTween.Hash("x",tweenX,"easeType","easeOutBack","loopType","none","time",1,"delay",0.5f,"oncomplete","onTweenComplete","oncompletetarget",gameObject));
    }

    public void reset()
    {
        isDead = false;
        isActive = true;
        _isReady = false;
        controller.reset();

        animator.fly();
        cachedParticleSystem.enableEmission = true;

        AudioManager.instance.play(AudioIds.engineStart);
        engineLoopAudio = AudioManager.instance.playLooped(AudioIds.engineLoop);

        var tweenX = -(Camera.main.orthographicSize * Camera.main.aspect) + 684f;
        // Returns to the spot saved by init so each round tweens from the same start.
        transform.position = initialPosition;

        iTween.MoveBy(gameObject,iTween.Hash("x",tweenX,"easeType","easeOutBack","loopType","none","time",1,"delay",0.5f,"oncomplete","onTweenComplete","oncompletetarget",gameObject));
    }

    /// <summary>
    /// Set false by init and reset, and true by onTweenComplete; ReadyOverlay polls it through
    /// isReady.
    /// </summary>
    public bool _isReady;
    public bool isReady
    {
        get
        {
            return _isReady;
        }
    }

    void onTweenComplete()
    {
        _isReady = true;
    }

    public void fall()
    {
        controller.fall();

        animator.fall();
        cachedParticleSystem.enableEmission = false;

        if(onFall != null)
        {
            onFall();
        }

        AudioManager.instance.stopLooped(engineLoopAudio);
        AudioManager.instance.play(AudioIds.engineTrouble);
    }

    public void crash()
    {
        isDead = true;

        animator.crash();
        cachedParticleSystem.enableEmission = false;

        if(onCrash != null)
        {
            onCrash();
        }

        AudioIds[] crashAudios = new AudioIds[]
        {
            AudioIds.groan,
            AudioIds.death1,
            AudioIds.death2,
            AudioIds.blast,
            AudioIds.grumble1,
            AudioIds.grumble2,
            AudioIds.teddy
        };

        // Picks one of the seven crash sounds, played together with planeCrash.
        AudioIds crashAudioId = Util.randomValueInSet(crashAudios);

        // Hooked only when someone listens to onCrashAudioOver.
        if(onCrashAudioOver != null)
        {
            AudioManager.instance.onAudioEnded += onCrashAudioOver;
        }

        AudioManager.instance.stopLooped(engineLoopAudio);
        
        AudioManager.instance.play(AudioIds.planeCrash);
        AudioManager.instance.play(crashAudioId);
    }

    public void setActive(bool isActive)
    {
        this.isActive = isActive;
        cachedParticleSystem.enableEmission = isActive;

        animator.pause(!isActive);
    }

    public void setControllerActive(bool isActive)
    {
        controller.setActive(isActive);
    }

    void Update()
    {
        // fall leaves isDead false, so the controller keeps updating during the fall.
        if (isActive && !isDead)
        {
            controller.update(Time.deltaTime);
        }
    }
}
