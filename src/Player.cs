/*
 * Controls the player: reads presses, spawns balls at a fixed rhythm, and flies the player and
 * camera between stages or away at level end. MyUpdate is not a Unity message, so it runs only
 * when something calls it. isMovingOverCyclinder switches it between flight handling and shooting.
 * Releases, the near-miss button and doPerfectShootClicked all end a burst with the same reset of
 * isPressing, isFirstTimeShoot, lastHitBonusGameObject and lastPerfectShootTime. moveForward and
 * moveVeryForward set flight targets and speeds, and reaching them leads to the next stage or the
 * level-completed flow. Settings toggles choose between showing a character child and
 * coloredBallGo.
 */
using DG.Tweening;
using UnityEngine;

public class Player : MonoBehaviour
{
    public GameObject ballPrefab;
    /// <summary>
    /// Clock for shot timing. MyUpdate advances it and resets it to 0 at the first shot of each
    /// press.
    /// </summary>
    float _time;
    float _lastShootTime;

    public Transform cameraContainer;
    [HideInInspector]
    public float TIME_INTERVAL_BETWEEN_TWO_BALL = 0.1f;
    public static Player instance;

    /// <summary>
    /// Resting z that the recoil tween returns to. It is updated after each stage move.
    /// </summary>
    float playerLastZ;
    [HideInInspector]
    public bool isMovingOverCyclinder;

    private float yMovingSpeed = 5f;
    private float zMovingSpeed = 10f;
    /// <summary>
    /// Flight stops only once both targets are reached. Until then y and z keep advancing together,
    /// so the axis that arrives first overshoots.
    /// </summary>
    private float zTargetPosition;
    private float yTargetPosition;
    private bool showLevelCompleted;

    [HideInInspector]
    public Vector3 basePositionOfPlayer;
    public ParticleSystem particleSystem;

    [HideInInspector]
    public int remainingBallCount; 

    public GameObject coloredBallGo;
    public Material coloredBallMaterial;

    public float shootingTime = 0.08f;

    [HideInInspector]
    public int bonusLastHitIndex = -1;
    [HideInInspector]
    public GameObject lastHitBonusGameObject;

    /// <summary>
    /// Countdown to the next allowed shot. It is shortened after a late shot, as traced in
    /// MyUpdate.
    /// </summary>
    float remainingTimeForShoot = 0.1f;
    bool isFirstTimeShoot = true;
    bool isGoldenBallFired = false;
    /// <summary>
    /// Planned time of the next shot on the _time clock. A value of 0 means no shot has been fired
    /// in the current press.
    /// </summary>
    float lastPerfectShootTime;
    public bool isPressing = false;
    bool additionalWaitActive = false;
    /// <summary>
    /// Extra wait spent at the end-of-level target while the camera animation is enabled.
    /// </summary>
    float additionalWaitEndStageComplete = Values.CAMERA_ANIMATION_ADDITIONAL_WAIT_TIME_AFTER_COMPLETE;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        basePositionOfPlayer = transform.position;
        _time = -0.2f; 
        _lastShootTime = 0f;
        playerLastZ = transform.position.z;
        isGoldenBallFired = false;
        Debug.Log("TIME_INTERVAL_BETWEEN_TWO_BALL : " + TIME_INTERVAL_BETWEEN_TWO_BALL);
    }
    public void resetData()
    {
        // Refills the ball count for the stage and pushes it to the UI.
        remainingBallCount = SpecialModeManager.instance.getCurrentStageStartBallCount();
        SpecialModeManager.instance.updateRemainingBallCount(remainingBallCount);
        playIdleAnim();
        isFirstTimeShoot = true;
        isPressing = false;

        if (SettingsManager.instance != null)
        {
            // The character is shown only when display-character is on and show-ball is off.
            // Otherwise every child is hidden, and coloredBallGo is shown only if show-ball is on.
            if (SettingsManager.instance.toggleForDisplayChar.isOn && !SettingsManager.instance.toggleForShowBallInsteadOfChar.isOn)
            {
                coloredBallGo.SetActive(false);
                MarketManager.instance.reLoadLastSelectedChar();
            }
            else
            {
                foreach (Transform t in transform)
                {
                    t.gameObject.SetActive(false);
                }
                if (SettingsManager.instance.toggleForShowBallInsteadOfChar.isOn)
                {
                    coloredBallGo.SetActive(true);
                }
            }
        }
        updatePlayerBallColor(false);
    }

    /// <summary>
    /// Acts only with the show-ball toggle on. It hides the colored ball, then shows it again 0.08
    /// s later in the current color; in bonus mode the ball stays hidden.
    /// </summary>
    private void updatePlayerBallColor(bool showDelayly)
    {
        if (SettingsManager.instance != null && SettingsManager.instance.toggleForShowBallInsteadOfChar.isOn)
        {
            if (GameManager.instance.isInBonusMode())
            {
                coloredBallGo.SetActive(false);
            }
            else
            {
                coloredBallGo.SetActive(false);
                Invoke("activateColoredBall", 0.08f);
            }
        }
    }
    private void activateColoredBall()
    {
        // The color is always refreshed, but the ball becomes visible only when the player is not
        // flying between stages.
        if (!isMovingOverCyclinder)
        {
            coloredBallGo.SetActive(true);
        }
        coloredBallMaterial.color = GameManager.instance.getBallColor();
    }

    /// <summary>
    /// Recoil loop: back 0.09 over one shot interval, then forward to playerLastZ over 0.05 s.
    /// </summary>
    public void doShootingAnimation()
    {
        if (SettingsManager.instance != null && SettingsManager.instance.toggleForShowBallInsteadOfChar.isOn)
        {
            return;
        }
        transform.DOMoveZ(playerLastZ - 0.09f, TIME_INTERVAL_BETWEEN_TWO_BALL, false).OnComplete(() =>
        {
            transform.DOMoveZ(playerLastZ, 0.05f, false);
            // The loop repeats only while shooting continues in game, with the player not flying
            // and settings closed. Otherwise it stops after one cycle.
            if (PerfectManager.instance.isShooting || PerfectManager.instance.mustDoShootingAnimationInPerfectMode())
            {
                if (GameManager.instance.gameState == GameState.INGAME && !isMovingOverCyclinder)
                {
                    if (SettingsManager.instance == null || !SettingsManager.instance.settingsCanvas.gameObject.activeInHierarchy)
                    {
                        doShootingAnimation();
                    }
                }
            }
        });
    }

    public void playIdleAnim()
    {
        if (SettingsManager.instance != null && SettingsManager.instance.toggleForShowBallInsteadOfChar.isOn)
        {
            return;
        }
        // Character children are indexed by lastSelectedCharacterID. The three play methods return
        // early while the ball replaces the character.
        transform.GetChild(MarketManager.instance.lastSelectedCharacterID).GetComponent<CharacterOption>().PlayIdleAnim();
    }
    public void playFireAnim()
    {
        if (SettingsManager.instance != null && SettingsManager.instance.toggleForShowBallInsteadOfChar.isOn)
        {
            return;
        }
        transform.GetChild(MarketManager.instance.lastSelectedCharacterID).GetComponent<CharacterOption>().PlayFireAnim();
    }
    public void playFlyAnim()
    {
        if (SettingsManager.instance != null && SettingsManager.instance.toggleForShowBallInsteadOfChar.isOn)
        {
            return;
        }
        transform.GetChild(MarketManager.instance.lastSelectedCharacterID).GetComponent<CharacterOption>().PlayFlyAnim();
    }

    public void setPositionToBase()
    {
        // Puts the player back at its start point, makes that the recoil rest point, and snaps the
        // camera there.
        transform.position = basePositionOfPlayer;
        playerLastZ = transform.position.z;
        followCamera();
    }


    public void MyUpdate()
    {
        _time += Time.deltaTime;
        // A release is checked before any early return, so burst timing resets even when shooting
        // is blocked.
        if (Input.GetMouseButtonUp(0))
        {
            lastPerfectShootTime = 0;
            isGoldenBallFired = false;
        }

        if (isMovingOverCyclinder)
        {
            if (!additionalWaitActive)
            {
                // Frame-rate independent flight. For example, moveForward sets y speed 0 and z
                // speed 10, so a stage gap of 5 takes about 0.5 s.
                transform.position += new Vector3(0, Time.deltaTime * yMovingSpeed, Time.deltaTime * zMovingSpeed);
            }

            // At level end the camera is left alone, so the end-of-level camera tween can run.
            if (!showLevelCompleted)
            {
                followCamera();
            }

            if (transform.position.y >= yTargetPosition)
            {
                if (transform.position.z >= zTargetPosition)
                {
                    // With the camera animation on and the level finished, the player holds still
                    // at the target until the extra wait runs out. In every other case the wait is
                    // zeroed, so the arrival is handled this frame.
                    if(FirebaseController.DoCameraAnimationAtTheEndOfLevel && showLevelCompleted)
                    {
                        additionalWaitActive = true;
                        additionalWaitEndStageComplete -= Time.deltaTime;
                    }
                    else
                    {
                        additionalWaitEndStageComplete = 0;
                    }
                    
                    if (additionalWaitEndStageComplete <= 0)
                    {
                        additionalWaitEndStageComplete = Values.CAMERA_ANIMATION_ADDITIONAL_WAIT_TIME_AFTER_COMPLETE;
                        additionalWaitActive = false;
                        isMovingOverCyclinder = false;
                        playIdleAnim();

                        // Arrival: flight ends, the idle animation plays, and PerfectManager moves
                        // its road to the new position.
                        PerfectManager.instance.updatePerfectRoadPosition();

                        if (showLevelCompleted)
                        {
                            setPositionToBase();
                            followCamera();
                            // Level completion is routed to special mode, bonus mode or the normal
                            // level flow, checked in that order.
                            if (GameManager.instance.gameMode == GameMode.SPECIAL_MODE)
                            {
                                SpecialModeManager.instance.specialModeCompleted();
                            }
                            else if (GameManager.instance.isInBonusMode())
                            {
                                UiManager.instance.showBonusLevelCompleted();
                            }
                            else
                            {
                                GameManager.instance.showLevelCompleted();
                            }
                        }
                        else
                        {
                            if (SettingsManager.instance != null && SettingsManager.instance.toggleForShowBallInsteadOfChar.isOn)
                            {
                                coloredBallGo.SetActive(true);
                            }
                            GameManager.instance.doFanning();
                            playerLastZ = transform.position.z;
                            // Between stages the colored ball comes back, fanning starts and the
                            // new z becomes the recoil rest point. The return skips the isPressing
                            // reset below.
                            return;
                        }
                    }
                }
            }

            isPressing = false;
        }
        else
        {
            // Shooting is blocked outside gameplay, behind settings or panels, or when the perfect
            // mode forbids it. Clearing lastPerfectShootTime makes the next allowed shot start a
            // new burst.
            if (GameManager.instance.gameState != GameState.INGAME || (SettingsManager.instance != null && SettingsManager.instance.settingsCanvas.gameObject.activeInHierarchy) || UiManager.instance.isAnyPanelActive()  || !PerfectManager.instance.canPlayerShoot() )
            {
                lastPerfectShootTime = 0;
                return;
            }

            // In special mode with a ball limit, shooting stops at 0 balls. Any open special-mode
            // UI also blocks it.
            if (GameManager.instance.gameMode == GameMode.SPECIAL_MODE && SpecialModeManager.instance.isThereABallLimit() && remainingBallCount == 0)
            {
                return;
            }
            if (GameManager.instance.gameMode == GameMode.SPECIAL_MODE && SpecialModeManager.instance.isAnyUIOpen())
            {
                return;
            }

            // Counts down only while shooting is allowed, so time spent blocked does not build up
            // shots.
            remainingTimeForShoot -= Time.deltaTime;
             
            if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0))
            { 
                isPressing = true;
                Vector2 clickPosition = Input.mousePosition;
                // Input.mousePosition counts y from the bottom, so presses in the top 20% of the
                // screen never shoot.
                if (clickPosition.y < Screen.height * 0.8f)
                {
                    RectTransform result = PerfectManager.instance.nearMissButton.transform.GetComponent<RectTransform>();
                    // Convert the screen point to a local point inside the rect component
                    Vector2 localpoint = result.InverseTransformPoint(Input.mousePosition);
                    // Check if the rect component contains the local point
                    if (result.rect.Contains(localpoint) && PerfectManager.instance.isPerfectButtonClickable())
                    {
                        // A press on the near-miss button, while it is clickable, ends the burst
                        // exactly like a release and fires nothing.
                        isPressing = false;
                        isGoldenBallFired = false;
                        PerfectManager.instance.ShootFinished();
                        playIdleAnim();
                        isFirstTimeShoot = true;
                        lastHitBonusGameObject = null;
                        lastPerfectShootTime = 0;
                        return;
                    }

                    if (isPressing && !isGoldenBallFired && remainingTimeForShoot <= 0)
                    {
                        float perfectModeExtraSpaceBetweenShoots = 0;
                        float diffTime = 0;
                        // First shot of a burst: the clock restarts at 0 and the ball spawns at
                        // its normal spot.
                        if (lastPerfectShootTime <= 0)
                        {
                            _time = 0;
                            perfectModeExtraSpaceBetweenShoots = 0;
                            lastPerfectShootTime = _time;
                        }
                        else
                        {
                            // Later shots measure how late they are against the plan. For example,
                            // with a 0.1 interval, a shot fired at _time 0.11 instead of 0.10 has
                            // diffTime 0.01. It spawns 0.15 further in z, and the next wait
                            // becomes 0.09.
                            diffTime = _time - lastPerfectShootTime;
                            perfectModeExtraSpaceBetweenShoots = diffTime * 15;
                        }
                        // The plan advances one interval per shot, not from the actual firing
                        // time, so lateness does not build up.
                        lastPerfectShootTime = lastPerfectShootTime + TIME_INTERVAL_BETWEEN_TWO_BALL;

                        fireABall(perfectModeExtraSpaceBetweenShoots);
                        remainingTimeForShoot = TIME_INTERVAL_BETWEEN_TWO_BALL - diffTime;
                    }
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                isPressing = false;
                isGoldenBallFired = false;
                PerfectManager.instance.ShootFinished();
                playIdleAnim();
                isFirstTimeShoot = true;
                lastHitBonusGameObject = null;
                lastPerfectShootTime = 0;
            }
        }
    }

    /// <summary>
    /// Spawns one ball from the paint pool in PaintMode, otherwise from the regular pool. It also
    /// charges a ball and starts the fire visuals on the first shot of a burst.
    /// </summary>
    void fireABall(float perfectModeExtraSpaceBetweenShoots)
    {
        Ball g;
        if (GameManager.PaintMode)
        {
            g = PaintBallPool.instance.getABall();
            g.setBallSkin();
        }
        else
        {
            g = BallPool.instance.getABall();
        }

        // The spawn z comes from the stage position, not the recoiling transform: 0.25 ahead plus
        // any catch-up offset, and 0.1 below the player. In ball mode the ball starts at
        // coloredBallGo instead.
        g.gameObject.transform.position = new Vector3(0f, transform.position.y - 0.1f, getPlayerExactPos() + 0.25f + perfectModeExtraSpaceBetweenShoots);
        if (SettingsManager.instance != null && SettingsManager.instance.toggleForShowBallInsteadOfChar.isOn)
        {
            g.gameObject.transform.position = coloredBallGo.transform.position;
        }

        // The count decreases on every shot. Only the special-mode limit check in MyUpdate stops
        // shooting at 0.
        remainingBallCount--;
        SpecialModeManager.instance.updateRemainingBallCount(remainingBallCount);

        g.gameObject.SetActive(true);
        updatePlayerBallColor(true);

        PerfectManager.instance.ShootStarted();
        // Fire animation and recoil loop start once per burst; the burst-ending reset sets
        // isFirstTimeShoot again.
        if (isFirstTimeShoot)
        {
            isFirstTimeShoot = false;
            playFireAnim();
            doShootingAnimation();
        }
    }

    /// <summary>
    /// Fires balls by itself, one TIME_INTERVAL_BETWEEN_TWO_BALL apart, for that long.
    /// </summary>
    public void doAutomaticalShooting(float seconds)
    {
        // Rounds to the nearest shot count. With an interval of 0.1, 1 s gives (int)(10 + 0.5) =
        // 10 shots and 0.26 s gives 3.
        automaticalShotsLeft = (int)(seconds / TIME_INTERVAL_BETWEEN_TWO_BALL + 0.5f);
        automaticalShoot();
    }

    /// <summary>
    /// Shots left in the current automatic burst.
    /// </summary>
    int automaticalShotsLeft;
    /// <summary>
    /// Fires one ball per interval via Invoke. After the last one, a final call ends the burst
    /// through doPerfectShootClicked.
    /// </summary>
    void automaticalShoot()
    {
        if (automaticalShotsLeft <= 0)
        {
            doPerfectShootClicked();
            return;
        }
        automaticalShotsLeft--;
        fireABall(0);
        Invoke("automaticalShoot", TIME_INTERVAL_BETWEEN_TWO_BALL);
    }

    /// <summary>
    /// Ends a burst the same way a release does. Perfect modes and automatic shooting call it.
    /// </summary>
    public void doPerfectShootClicked()
    {
        isPressing = false;
        isGoldenBallFired = false;
        PerfectManager.instance.ShootFinished();
        playIdleAnim();
        isFirstTimeShoot = true;
        lastHitBonusGameObject = null;
        lastPerfectShootTime = 0;
    }


    float getPlayerExactPos()
    {
        // The stage's resting z: the base z plus one stage gap per completed stage.
        return (basePositionOfPlayer.z +
                                 (GameManager.instance.currentStage * GameManager.instance.spaceBetweenStages));
    }
    /// <summary>
    /// Activates only the child at charIndex and hides every other child. An index outside the
    /// children hides them all.
    /// </summary>
    public void characterChanged(int charIndex)
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            this.transform.GetChild(i).gameObject.SetActive(false);
            if (i == charIndex)
            {
                this.transform.GetChild(i).gameObject.SetActive(true);
                this.transform.GetChild(i).GetComponent<CharacterOption>().PlayIdleAnim();
            }
        }
    }


    /// <summary>
    /// Move to the next stage: refill balls, clear every pooled ball, stop tweens, then fly forward
    /// one stage gap at constant height.
    /// </summary>
    public void moveForward(bool isStageCompletedInPerfectMode = false)
    {
        remainingBallCount = SpecialModeManager.instance.getCurrentStageStartBallCount();
        SpecialModeManager.instance.updateRemainingBallCount(remainingBallCount);

        isFirstTimeShoot = true;
        BallPool.instance.deActiveAllBalls();
        if (PaintBallPool.instance != null)
        {
            PaintBallPool.instance.deActiveAllBalls();
        }
        playFlyAnim();
        DOTween.Kill(transform);


        yTargetPosition = transform.position.y;
        zTargetPosition = transform.position.z + GameManager.instance.spaceBetweenStages;

        yMovingSpeed = 0;
        zMovingSpeed = 10f;
        showLevelCompleted = false;
        if (SettingsManager.instance != null && SettingsManager.instance.toggleForShowBallInsteadOfChar.isOn)
        {
            coloredBallGo.SetActive(false);
        }
        // When the stage was cleared in perfect mode, the flight starts 0.5 s later instead of at
        // once.
        if (isStageCompletedInPerfectMode)
        {
            Invoke("startMovingOverCyclinderDelayly", 0.5f);
        }
        else
        {
            isMovingOverCyclinder = true;
        }
    }
    private void startMovingOverCyclinderDelayly()
    {
        isMovingOverCyclinder = true;
    }

    /// <summary>
    /// Level-end flight: 8 forward and 3.2 up. It has no ball refill, and showLevelCompleted makes
    /// arrival open the completion flow.
    /// </summary>
    public void moveVeryForward()
    {
        isFirstTimeShoot = true;
        BallPool.instance.deActiveAllBalls();
        if (PaintBallPool.instance != null)
        {
            PaintBallPool.instance.deActiveAllBalls();
        }

        playFlyAnim();

        DOTween.Kill(transform);
        zTargetPosition = transform.position.z + 8f;
        yTargetPosition = transform.position.y + 3.2f;

        // At y speed 2 and z speed 6.5, z arrives in about 1.23 s but y needs 1.6 s. The player
        // therefore keeps moving forward to about 10.4 before stopping.
        yMovingSpeed = 2f;
        zMovingSpeed = 6.5f;
        showLevelCompleted = true;

        if (SettingsManager.instance != null && SettingsManager.instance.toggleForShowBallInsteadOfChar.isOn)
        {
            coloredBallGo.SetActive(false);
        }

        // Without the camera animation, confetti plays at 0.4 s and the flight starts at 0.6 s.
        // With it, y speed rises to 3, or 4.1 in bonus mode, and both starts use the configured
        // delays.
        if (!FirebaseController.DoCameraAnimationAtTheEndOfLevel)
        {
            Invoke("startFlying", 0.6f);
            Invoke("playKonfek", 0.4f);
        }
        else
        {
            yMovingSpeed = 3f;
            if (GameManager.instance.isInBonusMode())
            {
                yMovingSpeed = 4.1f;
            }
            Invoke("startFlying", Values.CAMERA_ANIMATION_PLAYER_FLY_START_DELAY);
            Invoke("animateCameraAtEndOfLevel", Values.CAMERA_ANIMATION_START_DELAY);
        }
    }

    /// <summary>
    /// Starts the flight on the next MyUpdate and keeps the colored ball hidden during it.
    /// </summary>
    void startFlying()
    {
        isMovingOverCyclinder = true;
        if (SettingsManager.instance != null && SettingsManager.instance.toggleForShowBallInsteadOfChar.isOn)
        {
            coloredBallGo.SetActive(false);
        }
    }
    public void playKonfek()
    {
        particleSystem.gameObject.SetActive(true);
        particleSystem.Play();
    }
    /// <summary>
    /// Keeps the camera at height 1.012, looking straight down, at the player's z plus the settings
    /// distance. Without SettingsManager that distance is 0.
    /// </summary>
    void followCamera()
    {
        float targetPositionZDelta = 0;
        if (SettingsManager.instance != null)
        {
            targetPositionZDelta = SettingsManager.instance.cameraPlayerZDistance;
        }
        cameraContainer.position = new Vector3(cameraContainer.position.x, 1.012f, transform.position.z + targetPositionZDelta);
        cameraContainer.localEulerAngles = new Vector3(270, 0, 0);
    }

    public void secondChanceUsed()
    {
        // After a second chance, the burst state is reset. Balls are refilled only when special
        // mode has a ball limit.
        isFirstTimeShoot = true;
        playIdleAnim();
        if(GameManager.instance.gameMode == GameMode.SPECIAL_MODE && SpecialModeManager.instance.isThereABallLimit())
        {
            remainingBallCount = SpecialModeManager.instance.getCurrentStageStartBallCount();
            SpecialModeManager.instance.updateRemainingBallCount(remainingBallCount);
        }
    }

    public void callForGameOver()
    {
        // The bonus reward is 10 times the multiplier when there is no current block. Otherwise it
        // is the block's destroyed diamond count times the multiplier.
        if (GameManager.instance.getCurrentBlockController() == null) {

            GameManager.instance.bonusLevelCompleted(10 * GameManager.instance.bonusMultiplier);
        }
        else
        {
            GameManager.instance.bonusLevelCompleted(GameManager.instance.getCurrentBlockController().bonusCircle.destroyedDiamondCount * GameManager.instance.bonusMultiplier);

        }
    }

    /// <summary>
    /// Moves and tilts the camera together over the same configured duration.
    /// </summary>
    void animateCameraAtEndOfLevel()
    {
        cameraContainer.transform.DOMove(new Vector3(0, Values.CAMERA_ANIMATION_END_Y_VALUE, Values.CAMERA_ANIMATION_END_Z_VALUE), Values.CAMERA_ANIMATION_COMPLETE_DURATION, false);
        cameraContainer.transform.DORotate(new Vector3(Values.CAMERA_ANIMATION_ROTATION_END_X_VALUE, 0,0), Values.CAMERA_ANIMATION_COMPLETE_DURATION);
    }
}
