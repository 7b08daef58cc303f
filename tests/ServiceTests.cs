/*
 * Starts game scenes through RoundTests.Started, optionally running a setup action first, and
 * checks four services. The services are the magic charge's particle gradients, the rate-us popup
 * with its PlayerPrefs counters, hiding of endless roads, and the no-ads purchase and restore. The
 * tests observe results through PlayerPrefs, Values.NoAds, AdManager.instance,
 * Application.openedURL and object activity.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void MagicChargeGivesItsSixParticleSystemsTheirGradients()
    {
        MagicCharge magic = RoundTests.Started(false).magicCharge;
        // Six distinct colours, so each gradient key can be traced to the argument it came from.
        Color[] c = { new Color(1, 0, 0), new Color(0.5f, 0, 0), new Color(0, 1, 0), new Color(0, 0.5f, 0), new Color(0, 0, 1), new Color(0, 0, 0.5f) };
        magic.updateMagicCharge(c[0], c[1], c[2], c[3], c[4], c[5]);
        ParticleSystem[] systems = { magic.parentParticle_0, magic.parentParticle_1, magic.parentParticle_2, magic.parentParticle_3, magic.parentParticle_4, magic.parentParticle_5 };
        // Expected first and last colour keys per system: system 1 repeats system 0's pair, and
        // systems 3 and 5 start and end on the same colour, e.g. system 2 runs c[2] to c[3].
        Color[] first = { c[0], c[0], c[2], c[3], c[4], c[5] }, last = { c[1], c[1], c[3], c[3], c[5], c[5] };
        // Alpha key counts differ per system, so each gradient is built with its own alpha layout.
        int[] alphaKeys = { 4, 2, 4, 3, 4, 3 };
        for (int i = 0; i < 6; i++)
        {
            Assert.True(systems[i].colorOverLifetime.enabled);
            Gradient g = systems[i].colorOverLifetime.color.gradient;
            Assert.Equal(first[i], g.colorKeys[0].color);
            Assert.Equal(last[i], g.colorKeys[1].color);
            Assert.Equal(alphaKeys[i], g.alphaKeys.Length);
        }
        // Only the second alpha key of system 0 is pinned, at time 0.52.
        Assert.Equal(0.52f, magic.parentParticle_0.colorOverLifetime.color.gradient.alphaKeys[1].time);
    }

    [Fact]
    public void RateUsCountsOpeningsAndShowsOnTheFirstGameOverUntilRated()
    {
        // The count is set to 2 before start, and 3 is read afterwards, so starting the scene
        // counts one opening.
        Scene scene = RoundTests.Started(false, s => PlayerPrefs.SetInt("GAME_OPEN_COUNT", 2));
        RateUsManager rateUs = scene.rateUsManager;
        Assert.Equal(3, PlayerPrefs.GetInt("GAME_OPEN_COUNT"));
        rateUs.showRateUs();
        Assert.True(rateUs.androidPopUp.activeSelf && rateUs.isInShow);
        // Declining hides the popup and stores -1 in HAS_RATED.
        rateUs.rateUsClicked(-1);
        Assert.False(rateUs.androidPopUp.activeSelf);
        Assert.Equal(-1, PlayerPrefs.GetInt("HAS_RATED"));
        // Rating stores 1 and opens the Play Store page for this app's identifier.
        rateUs.rateUsClicked(1);
        Assert.Equal(1, PlayerPrefs.GetInt("HAS_RATED"));
        Assert.Equal("https://play.google.com/store/apps/details?id=" + Application.identifier, Application.openedURL);
        // Once rated, showing again leaves the popup hidden.
        rateUs.showRateUs();
        Assert.False(rateUs.androidPopUp.activeSelf);

        // A fresh scene whose HAS_RATED is already 1 never enters the showing state.
        RateUsManager rated = RoundTests.Started(false, s => PlayerPrefs.SetInt("HAS_RATED", 1)).rateUsManager;
        rated.showRateUs();
        Assert.False(rated.isInShow);
    }

    [Fact]
    public void EndlessRoadsHideUnlessInDevelopmentMode()
    {
        RoadSequences roads = RoundTests.Started(false).roadControl.roadsSequences[0];
        Assert.DoesNotContain(roads.roadsForEndless, r => r.activeSelf);
        Assert.True(roads.roadsForLevels[0].activeSelf);
        // Development mode must be set before start for the endless roads to be shown.
        roads = RoundTests.Started(false, s => s.roadControl.developmentMode = true).roadControl.roadsSequences[0];
        Assert.All(roads.roadsForEndless, r => Assert.True(r.activeSelf));
    }

    [Fact]
    public void NoAdsPurchaseAnsweredUnpaidLeavesAdsOnAndPaidRemovesThem()
    {
        Scene scene = RoundTests.Started(false);
        // No purchase has been paid yet, so ads stay on and the button stays visible.
        scene.purchaser.BuyNoAds();
        Assert.False(Values.NoAds);
        Assert.True(AdManager.instance.adsEnabled);
        Assert.True(scene.uiManager.noAdsButton.activeSelf);

        // PayNextPurchase makes the following BuyNoAds succeed, which turns ads off and hides the
        // button.
        StandInStore.PayNextPurchase();
        scene.purchaser.BuyNoAds();
        Assert.True(Values.NoAds);
        Assert.False(AdManager.instance.adsEnabled);
        Assert.False(scene.uiManager.noAdsButton.activeSelf);

        Values.NoAds = false;
        // Restoring does not bring back no-ads until the platform is set to IPhonePlayer.
        scene.purchaser.RestorePurchases();
        Assert.False(Values.NoAds);
        Application.platform = RuntimePlatform.IPhonePlayer;
        scene.purchaser.RestorePurchases();
        Assert.True(Values.NoAds);
    }
}
