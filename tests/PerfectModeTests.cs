/*
 * Tests perfect modes 0, 1 and 2 and the perfect button on a scene where RoundTests.Started has
 * begun a round. tapped sets perfectModeIndex in Started's setup, before any frame is played
 * there, and then taps the button. ringAngle reads the first block's outer ring angle, and fill
 * reads the _Fill value on the material of that ring's first obstacle.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PerfectModeTests
{
    static Scene tapped(int mode)
    {
        Scene scene = RoundTests.Started(true, s => s.perfectManager.perfectModeIndex = mode);
        scene.TapPerfectButton();
        return scene;
    }

    static float ringAngle(Scene scene) => scene.gameManager.blockControllers[0].outerCircle.transform.localEulerAngles.z;

    static float fill(Scene scene) => scene.gameManager.blockControllers[0].outerCircle.transform.GetChild(0).GetComponent<MeshRenderer>().material.GetFloat("_Fill");

    [Fact]
    public void FastShootingFiresByItselfForASecondAndEndsAtOnePointThree()
    {
        Scene scene = tapped(0);
        scene.Hold(new Vector3(540, 800, 0));
        // Holding for 1.2 s in mode 0 should fire 10 balls and leave 20, with the button locked
        // meanwhile.
        scene.Play(1.2f);
        Assert.Equal(10, scene.BallsInFlight);
        Assert.Equal(20, scene.player.remainingBallCount);
        Assert.False(scene.perfectManager.isPerfectButtonClickable());
        scene.Release();
        // At 1.35 s after the tap the button is clickable again and the animator is back to Idle.
        scene.Play(0.15f);
        Assert.True(scene.perfectManager.isPerfectButtonClickable());
        Assert.Equal("Idle", scene.player.transform.GetChild(0).GetComponent<Animator>().playedState);
    }

    [Fact]
    public void FreezeStopsTheRingsFillsAndEmptiesTheObstaclesThenTurnsThemAgain()
    {
        Scene scene = tapped(1);
        float stopped = ringAngle(scene);
        // At 0.8 s the ring is still and the fill is full, at 1.8 s the fill is part way down, and
        // at 2.4 s it is empty.
        scene.Play(0.8f);
        Assert.Equal(stopped, ringAngle(scene));
        Assert.Equal(1, fill(scene));
        scene.Play(1f);
        Assert.InRange(fill(scene), 0.2f, 0.8f);
        scene.Play(0.6f);
        Assert.Equal(0, fill(scene));
        Assert.True(scene.perfectManager.isPerfectButtonClickable());
        scene.Play(0.1f);
        Assert.NotEqual(stopped, ringAngle(scene));
    }

    [Fact]
    public void DestroyObstacleDropsTheSlicesThenPutsThemBackHidden()
    {
        Scene scene = tapped(2);
        BlockController block = scene.gameManager.blockControllers[0];
        Transform obstacle = block.outerCircle.transform.GetChild(0);
        Transform slice = obstacle.GetChild(1);
        ParticleSystem particle = scene.perfectManager.frozenParticleSystem;
        float stopped = ringAngle(scene);
        Assert.True(particle.gameObject.activeSelf && particle.isPlaying);
        Assert.False(scene.perfectManager.canPlayerShoot());

        // At 0.45 s the particle is off after moving to the halka's z, and the slice hangs under
        // the first gravity dropper with gravity on, while the rings stay stopped.
        scene.Play(0.45f);
        Assert.False(particle.gameObject.activeSelf);
        Assert.Equal(block.halka.transform.position.z, particle.transform.position.z);
        PerfectModeGravityDropper dropper = scene.perfectManager.gravityDroppers[0];
        Assert.Same(dropper.transform, slice.parent);
        Assert.True(dropper.GetComponent<Rigidbody>().useGravity);
        Assert.Equal(stopped, ringAngle(scene));

        // By 1.45 s the slice is back under its obstacle at sibling index 1, at local zero, and
        // hidden.
        scene.Play(1f);
        Assert.Same(obstacle, slice.parent);
        Assert.Equal(1, slice.GetSiblingIndex());
        Assert.Equal(Vector3.zero, slice.localPosition);
        Assert.False(slice.gameObject.activeSelf);
        Assert.True(scene.perfectManager.isPerfectButtonClickable());
    }

    [Fact]
    public void TheButtonStartsNoSecondModeAndATouchOnItFiresNoBall()
    {
        Scene scene = RoundTests.Started();
        scene.Hold(scene.perfectButtonPosition);
        scene.Play(0.5f);
        Assert.Equal(0, scene.BallsInFlight);

        scene.Release();
        scene.TapPerfectButton();
        // With index 1 set, a second press while the first mode runs starts no freeze: the ring
        // keeps turning.
        scene.perfectManager.perfectModeIndex = 1;
        float angle = ringAngle(scene);
        scene.perfectManager.perfectButtonClicked();
        scene.Play(0.1f);
        Assert.True(scene.perfectManager.mustDoShootingAnimationInPerfectMode());
        Assert.NotEqual(angle, ringAngle(scene));
    }
}
