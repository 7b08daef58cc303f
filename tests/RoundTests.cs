/*
 * Tests one round of the game on a Scene: the start touch, shooting while held, special and paint
 * modes, stage moves, the level's end and game over. Started, which PerfectModeTests uses too,
 * builds a Scene and lets setup change it before this method plays any frame. It then plays 0.1 s
 * and, unless touch is false, touches the start area. Each assert follows a fixed span of Play, so
 * counts and positions depend on those spans.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one shared world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RoundTests
{
    /// <summary>
    /// Its y of 800 lies below Screen.height × 0.85 = 1632, the no-shot height used below.
    /// </summary>
    static readonly Vector3 shootPoint = new Vector3(540, 800, 0);

    /// <summary>The example's scene, started and, if asked, touched to start a round.</summary>
    public static Scene Started(bool touch = true, System.Action<Scene> setup = null)
    {
        Scene scene = new Scene();
        setup?.Invoke(scene);
        scene.Play(0.1f);
        if (touch)
            scene.TouchStartArea();
        return scene;
    }

    [Fact]
    public void TouchOnStartAreaStartsARoundUnlessTheSkinPanelShows()
    {
        Scene scene = Started(false);
        Assert.Equal(GameState.READY_FOR_SHOOT, scene.gameManager.gameState);
        // While the skin-unlocked panel shows, the touch does nothing.
        scene.paintBallMarketManager.ballSkinUnlockedPanel.SetActive(true);
        scene.TouchStartArea();
        Assert.Equal(GameState.READY_FOR_SHOOT, scene.gameManager.gameState);
        scene.paintBallMarketManager.ballSkinUnlockedPanel.SetActive(false);
        scene.TouchStartArea();
        Assert.Equal(GameState.INGAME, scene.gameManager.gameState);
    }

    [Fact]
    public void HoldingShootsBallsOneIntervalApartAndLettingGoStops()
    {
        Scene scene = Started();
        scene.Hold(shootPoint);
        // 0.55 s of holding fires 5 balls, taking the count from 30 down to 25.
        scene.Play(0.55f);
        Assert.Equal(5, scene.BallsInFlight);
        Assert.Equal(25, scene.player.remainingBallCount);
        Assert.Equal("Fire", scene.player.transform.GetChild(0).GetComponent<Animator>().playedState);
        List<float> z = scene.ballPool.balls.Where(b => b.gameObject.activeSelf).Select(b => b.transform.position.z).OrderBy(v => v).ToList();
        // Neighbouring balls sit 15 × TIME_INTERVAL_BETWEEN_TWO_BALL apart in z, compared to one
        // decimal place.
        for (int i = 1; i < z.Count; i++)
            Assert.Equal(15 * scene.player.TIME_INTERVAL_BETWEEN_TWO_BALL, z[i] - z[i - 1], 1);

        scene.Release();
        // 0.5 s after letting go, no ball has been added and the five still fly.
        scene.Play(0.5f);
        Assert.Equal(5, scene.BallsInFlight);
        Assert.Equal("Idle", scene.player.transform.GetChild(0).GetComponent<Animator>().playedState);
    }

    [Fact]
    public void NoShotFromTheTopOfTheScreenOrWhileAPanelIsOpen()
    {
        Scene scene = Started();
        // Three 0.5 s holds follow, one blocker at a time: high on the screen, behind the bonus
        // panel, then behind the settings canvas; none may fire.
        scene.Hold(new Vector3(540, Screen.height * 0.85f, 0));
        scene.Play(0.5f);
        scene.uiManager.bonusLevelCompletedPanel.SetActive(true);
        scene.Hold(shootPoint);
        scene.Play(0.5f);
        scene.uiManager.bonusLevelCompletedPanel.SetActive(false);
        scene.settingsManager.settingsCanvas.gameObject.SetActive(true);
        scene.Play(0.5f);
        Assert.Equal(0, scene.BallsInFlight);
    }

    [Fact]
    public void SpecialModeWithALimitCountsDownAndStopsAtZeroUntilASecondChance()
    {
        Scene scene = Started(true, s =>
        {
            s.gameManager.gameMode = GameMode.SPECIAL_MODE;
            // A start count of 3 caps a full second of holding at 3 shots, and the text shows 0.
            s.specialModeManager.startBallCountList = new List<int> { 3 };
        });
        scene.Hold(shootPoint);
        scene.Play(1f);
        Assert.Equal(3, scene.BallsInFlight);
        Assert.Equal("0", scene.specialModeManager.remainingBallCountText.text);

        // A second chance restores the start count of 3 and its text.
        scene.player.secondChanceUsed();
        Assert.Equal(3, scene.player.remainingBallCount);
        Assert.Equal("3", scene.specialModeManager.remainingBallCountText.text);
    }

    [Fact]
    public void PaintModeShootsPaintBallsWithTheSelectedSkinsInTurn()
    {
        Scene scene = Started(true, s =>
        {
            GameManager.PaintMode = true;
            // Skins 2 and 0 alternate, so three shots in 0.35 s use 2, 0, 2; the fourth paint ball
            // stays off and no plain ball flies.
            s.paintBallMarketManager.selectedBallSkins = new List<int> { 2, 0 };
        });
        scene.Hold(shootPoint);
        scene.Play(0.35f);
        List<Material> skins = scene.colorManager.paintBallMaterialList;
        Assert.Equal(new[] { skins[2], skins[0], skins[2] }, scene.paintBallPool.balls.Take(3).Select(b => b.GetComponent<MeshRenderer>().material));
        Assert.False(scene.paintBallPool.balls[3].gameObject.activeSelf);
        Assert.DoesNotContain(scene.ballPool.balls, b => b.gameObject.activeSelf);
    }

    [Fact]
    public void MoveForwardCarriesThePlayerToTheNextStageWherePlayGoesOn()
    {
        Scene scene = Started();
        scene.player.moveForward();
        Assert.Equal("Fly", scene.player.transform.GetChild(0).GetComponent<Animator>().playedState);
        // After 1.2 s the player is at stage 1, within 0.2 of spaceBetweenStages in z, with the
        // perfect road at the same z.
        scene.Play(1.2f);
        Assert.Equal(1, scene.gameManager.currentStage);
        Assert.True(scene.gameManager.blockControllers[1].gameObject.activeSelf);
        Assert.Equal(scene.gameManager.spaceBetweenStages, scene.player.transform.position.z, 0.2f);
        Assert.Equal(scene.player.transform.position.z, scene.perfectManager.perfectRoad.position.z);

        scene.Hold(shootPoint);
        // Shots then start from the new stage, within 3 units past it.
        scene.Play(0.15f);
        Assert.InRange(scene.ballPool.balls[0].transform.position.z, scene.gameManager.spaceBetweenStages, scene.gameManager.spaceBetweenStages + 3);
    }

    /// <summary>
    /// moveVeryForward and 3 s of play take the round past the end of the level.
    /// </summary>
    static Scene endLevel(System.Action<Scene> setup)
    {
        Scene scene = Started(true, setup);
        scene.player.moveVeryForward();
        scene.Play(3f);
        return scene;
    }

    [Fact]
    public void MoveVeryForwardEndsTheLevelAsTheModeSays()
    {
        // A normal level ends with LEVEL 2 in GameManager and PlayerPrefs, the completed panel
        // shown, the particle playing, and the player back at its base position.
        Scene normal = endLevel(null);
        Assert.Equal(2, normal.gameManager.LEVEL);
        Assert.Equal(2, PlayerPrefs.GetInt("LEVEL"));
        Assert.True(normal.gameManager.levelCompletedPanel.activeSelf);
        Assert.True(normal.player.particleSystem.isPlaying);
        Assert.Equal(normal.player.basePositionOfPlayer, normal.player.transform.position);

        // A saved LEVEL of 5 ends with the bonus panel instead.
        Scene bonus = endLevel(s => PlayerPrefs.SetInt("LEVEL", 5));
        Assert.True(bonus.uiManager.bonusLevelCompletedPanel.activeSelf);
        Assert.False(bonus.gameManager.levelCompletedPanel.activeSelf);

        // Special mode saves 1 as its last completed level index and shows its own panel.
        Scene special = endLevel(s => s.gameManager.gameMode = GameMode.SPECIAL_MODE);
        Assert.Equal(1, PlayerPrefs.GetInt("LAST_COMPLETED_SPECIAL_MODE_LEVEL_INDEX"));
        Assert.True(special.specialModeManager.specialModeCompletedPanel.activeSelf);
        Assert.False(special.gameManager.levelCompletedPanel.activeSelf);
    }

    [Fact]
    public void TheRemoteFlagAnimatesTheCameraBeforeTheLevelCompletes()
    {
        Scene scene = Started();
        FirebaseController.DoCameraAnimationAtTheEndOfLevel = true;
        scene.player.moveVeryForward();
        // At 1.8 s the camera container has reached its end position and x angle, to one decimal
        // place, and the panel waits until 2.8 s.
        scene.Play(1.8f);
        Assert.Equal(new Vector3(0, Values.CAMERA_ANIMATION_END_Y_VALUE, Values.CAMERA_ANIMATION_END_Z_VALUE), scene.player.cameraContainer.position);
        Assert.Equal(Values.CAMERA_ANIMATION_ROTATION_END_X_VALUE, scene.player.cameraContainer.eulerAngles.x, 1);
        Assert.False(scene.gameManager.levelCompletedPanel.activeSelf);
        scene.Play(1f);
        Assert.True(scene.gameManager.levelCompletedPanel.activeSelf);
    }

    [Fact]
    public void ThePlayerShowsTheSelectedCharacterOrTheColouredBall()
    {
        // Character id 1 shows child 1, idle, and hides child 0 and the coloured ball.
        Scene character = Started(false, s => PlayerPrefs.SetInt("LAST_SELECTED_CHARACTER_ID", 1));
        Transform player = character.player.transform;
        Assert.False(player.GetChild(0).gameObject.activeSelf);
        Assert.True(player.GetChild(1).gameObject.activeSelf);
        Assert.Equal("Idle", player.GetChild(1).GetComponent<Animator>().playedState);
        Assert.False(character.player.coloredBallGo.activeSelf);

        // With the ball toggle on, the coloured ball shows in the game's ball colour.
        Scene ball = Started(false, s => s.settingsManager.toggleForShowBallInsteadOfChar.isOn = true);
        Assert.False(ball.player.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(ball.player.coloredBallGo.activeSelf);
        Assert.Equal(ball.gameManager.ballColor, ball.player.coloredBallMaterial.color);
    }

    [Fact]
    public void GameOverEndsABonusLevelWithItsDiamondsTimesTheMultiplier()
    {
        Scene scene = Started(true, s => s.gameManager.bonusMultiplier = 2);
        // 4 diamonds × multiplier 2 = 8 saved.
        scene.gameManager.blockControllers[0].bonusCircle.destroyedDiamondCount = 4;
        scene.player.callForGameOver();
        Assert.Equal(8, PlayerPrefs.GetInt("DIAMOND"));
        Assert.True(scene.uiManager.bonusLevelCompletedPanel.activeSelf);

        // At stage BlockCount, a second game over adds 20, for 28.
        scene.gameManager.currentStage = Scene.BlockCount;
        scene.player.callForGameOver();
        Assert.Equal(28, PlayerPrefs.GetInt("DIAMOND"));
    }
}
